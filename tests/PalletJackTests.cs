/*
 * Tests for the pallet jack script, each run on a fresh level-1 scene from SceneTest with the
 * jack's lifter parented under the jack at local height -0.73. Each test drives the script through
 * physics messages sent by Touch, direct calls and Engine.Play time steps, then checks parenting,
 * active flags, tags and the car controller's canControl. Carried puts the jack straight into the
 * carrying state without running a pickup.
 */
using UnityEngine;
using Xunit;

public class PalletJackTests : SceneTest
{
	readonly PalletJack jack;
	readonly RCC_CarControllerV3 jackCar;

	public PalletJackTests()
	{
		// The extra RCC_CarControllerV3 sits on the jack's own object, so canControl shows whether
		// the jack lets the player drive.
		jack = Make<PalletJack>(typeof(RCC_CarControllerV3));
		jackCar = jack.GetComponent<RCC_CarControllerV3>();
		// Parenting the lifter makes its localPosition a height relative to the jack; the unload
		// test expects it back near this -0.73.
		jack.lifter.transform.parent = jack.transform;
		jack.lifter.transform.localPosition = new Vector3(0, -0.73f, 0);
	}

	/// <summary>
	/// Sets up the state after a pickup: a PickAble load under the lifter with its collider still
	/// enabled, held in myObject and with picked set.
	/// </summary>
	GameObject Carried()
	{
		GameObject load = new GameObject("Load", typeof(BoxCollider)) { tag = "PickAble" };
		load.transform.parent = jack.lifter.transform;
		jack.myObject = load;
		jack.picked = true;
		return load;
	}

	[Theory]
	[InlineData(7, false)]
	[InlineData(1, true)]
	public void StartCountsPickAblesAndParksInLevel7(int level, bool drives)
	{
		Preferences.Instance.Level = level;
		new GameObject("Crate") { tag = "PickAble" };
		new GameObject("Crate") { tag = "PickAble" };
		jack.level7Position.transform.position = new Vector3(6, 0, 0);
		// One 0.02 s step runs Start. In level 7 the jack is parked at level7Position, made static
		// and not drivable; in level 1 it stays drivable and unmoved. Both cases count the two
		// PickAble crates.
		Engine.Play(0.02f);
		Assert.Equal(2, jack.totalObjects);
		Assert.Equal(drives, jackCar.canControl);
		Assert.Equal(!drives, jack.gameObject.isStatic);
		Assert.Equal(!drives, Vector3.Distance(new Vector3(6, 0, 0), jack.transform.position) < 0.01f);
	}

	[Fact]
	public void PickupSnapsObjectOntoForksAndRaisesLifter()
	{
		jack.objectPos.position = new Vector3(0, 1, 2);
		jack.objectPos.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		// On the first contact the jack disables the load's collider and takes away control at
		// once. The arrow is added only after contact, so it can be hidden only later, during the
		// snap.
		GameObject load = Touch(jack, "OnCollisionEnter", "Load", "PickAble");
		GameObject arrow = new GameObject("Arrow");
		arrow.transform.parent = load.transform;
		Assert.False(load.GetComponent<BoxCollider>().enabled);
		Assert.False(jackCar.canControl);
		// A second PickAble while carrying keeps its collider, so it is ignored.
		GameObject second = Touch(jack, "OnCollisionEnter", "Second", "PickAble");
		Assert.True(second.GetComponent<BoxCollider>().enabled);
		Engine.Play(1);
		Near(new Vector3(0, 1, 2), load.transform.position);
		Turned(new Vector3(0, 90, 0), load.transform.rotation);
		Assert.Same(jack.lifter.transform, load.transform.parent);
		Assert.False(arrow.activeSelf);
		Assert.True(jackCar.canControl);
		// After two more seconds the lifter has risen to between 0.5 and 0.521.
		Engine.Play(2);
		Assert.InRange(jack.lifter.transform.localPosition.y, 0.5f, 0.521f);
		Assert.Same(load, jack.myObject);
	}

	[Fact]
	public void UnloadInFinalLowersLifterAndReleasesOnce()
	{
		GameObject load = Carried();
		// The lifter starts raised, as after a pickup.
		jack.lifter.transform.localPosition = new Vector3(0, 0.5f, 0);
		Touch(jack, "OnTriggerStay", "Final");
		Assert.True(jack.btnUnload.activeSelf);
		jack.Unload();
		// After 1.3 s the lifter is back near -0.73 and the load is detached, untagged and marked
		// placed.
		Engine.Play(1.3f);
		Assert.InRange(jack.lifter.transform.localPosition.y, -0.751f, -0.73f);
		Assert.Null(load.transform.parent);
		Assert.Equal("Untagged", load.tag);
		Assert.True(jack.placed);
		Assert.False(jack.picked);
		Assert.False(jack.btnUnload.activeSelf);
		// A later stay in Final no longer shows the button, so the release happens only once.
		Touch(jack, "OnTriggerStay", "Final");
		Assert.False(jack.btnUnload.activeSelf);
		// A new load carried after the release stays on the lifter.
		GameObject next = Carried();
		Engine.Play(0.1f);
		Assert.Same(jack.lifter.transform, next.transform.parent);
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(3, false)]
	[InlineData(9, false)]
	public void HandOverPlacesObjectOnLoaderAndPassesPlayerOutsideLevels3And9(int level, bool passes)
	{
		Preferences.Instance.Level = level;
		GameObject load = Carried();
		GameObject loader = new GameObject("Loader", typeof(BoxCollider), typeof(RCC_CarControllerV3)) { tag = "Loader" };
		loader.GetComponent<RCC_CarControllerV3>().canControl = false;
		GameObject loaderCab = new GameObject("LoaderCab");
		loaderCab.transform.parent = loader.transform;
		loaderCab.SetActive(false);
		new GameObject("JackCab").transform.parent = jack.transform;
		jack.loader = loader;
		jack.loaderPlacePos.transform.position = new Vector3(4, 1, 0);
		jack.loaderPlacePos.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		RCC_Camera playerCam = jack.playerCam.AddComponent<RCC_Camera>();
		jack.forkLifterControl.SetActive(true);
		jack.freeRegCam.SetActive(true);
		// The jack reparents the load to the loader and clears myObject as soon as contact is
		// made.
		jack.OnCollisionEnter(new Collision(loader));
		Assert.Same(loader.transform, load.transform.parent);
		Assert.Null(jack.myObject);
		Engine.Play(1);
		Near(new Vector3(4, 1, 0), load.transform.position);
		Assert.Equal(passes, game.blinkScreen.activeSelf);
		// Only outside levels 3 and 9 does the hand-over blink, show driving controls, switch
		// control and the camera to the loader, and set the story text.
		Engine.Play(2);
		Turned(new Vector3(0, 90, 0), load.transform.rotation);
		Assert.Equal(passes, jack.driveControls.activeSelf && jack.playerCam.activeSelf && jack.arrows.activeSelf && loaderCab.activeSelf);
		Assert.Equal(!passes, jack.forkLifterControl.activeSelf || jack.freeRegCam.activeSelf || jack.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(passes, loader.GetComponent<RCC_CarControllerV3>().canControl);
		Assert.Equal(!passes, jackCar.canControl);
		Assert.Equal(passes ? loader.transform : null, playerCam.playerCar);
		Assert.Equal(passes ? "Drive to the construction site" : null, mission.txtStory.text);
		// Because myObject was cleared, the jack can pick up again.
		Assert.False(Touch(jack, "OnCollisionEnter", "Next", "PickAble").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void TruckTakesTheObjectReference()
	{
		GameObject load = Carried();
		// A Truck contact clears only the reference and leaves the load on the lifter.
		Touch(jack, "OnCollisionEnter", "Truck");
		Assert.Null(jack.myObject);
		Assert.Same(jack.lifter.transform, load.transform.parent);
	}
}
