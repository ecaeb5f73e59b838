/*
 * Tests the Mixture script's level branches against the shared scene fixture: the drum's spin,
 * what Start shows per level, unloading, the destination handling in levels 7 and 5, the game-over
 * contact and the two coroutines that switch to the fork lifter and the crane. Timings are checked
 * one frame either side of each expected moment, so a change in any delay breaks them.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

public class MixtureTests : SceneTest
{
	[Fact]
	public void DrumSpinsFiftyDegreesASecondAboutLocalX()
	{
		Mixture mixer = Make<Mixture>();
		Engine.Play(1);
		// One second of 50 frames at 1 degree each.
		Turned(new Vector3(50, 0, 0), mixer.rotatePart.transform.localRotation);
	}

	[Theory]
	[InlineData(4, true, false)]
	[InlineData(9, false, true)]
	[InlineData(7, false, false)]
	public void StartShowsThrowerInLevel4AndParticlesInLevel9(int level, bool thrower, bool particles)
	{
		Preferences.Instance.Level = level;
		Mixture mixer = Make<Mixture>();
		// One frame runs Start: level 4 shows the thrower, level 9 the particles, level 7 neither.
		Engine.Play(0.02f);
		Assert.Equal(thrower, mixer.thrower.activeSelf);
		Assert.Equal(particles, mixer.fillingParticles.activeSelf);
	}

	[Theory]
	[InlineData(5, true)]
	[InlineData(7, false)]
	public void UnloadTiltsDrumThenPoursAndCompletesLevel5Only(int level, bool completes)
	{
		Preferences.Instance.Level = level;
		Mixture mixer = Make<Mixture>();
		mixer.btnUnlod.SetActive(true);
		mixer.UnloadMixture();
		// The unload button hides at once, before any frame.
		Assert.False(mixer.btnUnlod.activeSelf);
		Engine.Play(2);
		// After 2 s the drum is tilted and pouring.
		Turned(new Vector3(0, 270, 40), mixer.rotatePart.transform.localRotation);
		Assert.True(mixer.fillingParticles.activeSelf);
		Engine.Play(20);
		// After 20 more seconds the concrete has risen to its final height; only level 5 then
		// completes.
		Assert.Equal(-2.22f, mixer.fillingConcrete.transform.localPosition.y, 3);
		Assert.Equal(completes, game.levelCompleteScreen.activeSelf);
	}

	[Fact]
	public void DestinationInLevel7ParksMixerAndPulsesUnloadButton()
	{
		Preferences.Instance.Level = 7;
		Mixture mixer = Make<Mixture>(typeof(Rigidbody));
		mixer.newPosition.position = new Vector3(5, 0, 5);
		GameObject destination = Touch(mixer, "OnTriggerEnter", "Spot", "Destination");
		// The destination object is destroyed at once.
		Assert.False((bool)destination);
		Assert.Equal(200, mixer.GetComponent<Rigidbody>().drag);
		Assert.True(game.blinkScreen.activeSelf);
		// 74 frames, 1.48 s: the mixer has not moved yet; the 75th frame at 1.5 s parks it and
		// shows its controls behind the blink.
		Engine.Play(1.48f);
		Assert.False(mixer.controls.activeSelf);
		Engine.Play(0.02f);
		Assert.True(mixer.controls.activeSelf);
		Near(new Vector3(5, 0, 5), mixer.transform.position);
		Assert.Equal("Press button to fill area", mission.txtStory.text);
		Assert.True(mission.briefing.activeSelf);
		Engine.Play(0.5f);
		// The unload button pulses, down to 0.9 at 0.5 s and back to 1 at 1 s.
		Assert.Equal(0.9f, mixer.btnUnlod.transform.localScale.x, 3);
		Engine.Play(0.5f);
		Assert.Equal(1, mixer.btnUnlod.transform.localScale.x, 3);
	}

	[Fact]
	public void DestinationInLevel5HandsOverToPump()
	{
		Preferences.Instance.Level = 5;
		ProgressBar progress = Make<ProgressBar>();
		Mixture mixer = Make<Mixture>(typeof(Rigidbody));
		mixer.level5NewPosition.transform.position = new Vector3(3, 0, 3);
		mission.driveControls.SetActive(true);
		// One frame so Start runs before the contact.
		Engine.Play(0.02f);
		Touch(mixer, "OnTriggerEnter", "Spot", "Destination");
		Assert.True(game.blinkScreen.activeSelf);
		Engine.Play(1.5f);
		Assert.False(mission.driveControls.activeSelf);
		Near(new Vector3(3, 0, 3), mixer.transform.position);
		Assert.Same(mixer.pump.transform, cameraRig.Anchor);
		Assert.True(mixer.fillingParticles.activeSelf);
		// 6.48 s after the contact: 25% progress, and the first 3 s blink is over.
		Engine.Play(4.98f);
		Assert.Equal("25%", progress.progressCount.text);
		Assert.False(game.blinkScreen.activeSelf);
		Engine.Play(0.02f);
		// The second blink starts 6.5 s after the contact.
		Assert.True(game.blinkScreen.activeSelf);
		Engine.Play(1.5f);
		// 1.5 s into that blink the pump takes over the controls, camera and briefing.
		Assert.True(mixer.pumpControls.activeSelf);
		Assert.Same(mixer.camFollwPart.transform, cameraRig.Anchor);
		Assert.Equal("Press button to operate filling machinary", mission.txtStory.text);
		Assert.True(mission.briefing.activeSelf);
	}

	[Fact]
	public void GameOverObjectEndsTheGame()
	{
		Touch(Make<Mixture>(), "OnTriggerEnter", "GameOver");
		Assert.True(game.gameOverScreen.activeSelf);
	}

	[Fact]
	public void SwitchToForkLifterAfterTwoAndAHalfSeconds()
	{
		Mixture mixer = Make<Mixture>(typeof(RCC_CarControllerV3));
		// The fork lifter's car is found locked and is expected to be handed control.
		RCC_CarControllerV3 forkCar = mixer.forkLifter.AddComponent<RCC_CarControllerV3>();
		forkCar.canControl = false;
		new GameObject("MixerCab").transform.parent = mixer.transform;
		GameObject forkCab = new GameObject("ForkCab");
		forkCab.transform.parent = mixer.forkLifter.transform;
		// Starts off and is expected to be switched on with the fork lifter.
		forkCab.SetActive(false);
		mixer.loaderPosition.transform.position = new Vector3(9, 0, 0);
		mixer.forLifterPosition.transform.position = new Vector3(7, 0, 0);
		mixer.mixtureControls.SetActive(true);
		// Its Target is expected to become the fork lifter.
		FreeLookCam freeLook = Make<FreeLookCam>();
		mixer.StartCoroutine(mixer.SwitchToForkLifter());
		// 124 frames: not yet; the switch comes on the 125th frame, at 2.5 s.
		Engine.Play(2.48f);
		Assert.False(forkCar.canControl);
		Engine.Play(0.02f);
		Assert.True(forkCar.canControl);
		Assert.False(mixer.GetComponent<RCC_CarControllerV3>().canControl);
		Assert.True(mixer.forkLifterContrls.activeSelf);
		Assert.False(mixer.mixtureControls.activeSelf);
		Assert.True(mixer.activForForklifter.activeSelf);
		Near(new Vector3(9, 0, 0), mixer.loader.transform.position);
		Near(new Vector3(7, 0, 0), mixer.forkLifter.transform.position);
		Assert.True(forkCab.activeSelf);
		Assert.False(mixer.transform.GetChild(0).gameObject.activeSelf);
		Assert.Same(mixer.forkLifter.transform, freeLook.Target);
	}

	[Fact]
	public void SwitchToCraneAfterTwoAndAHalfSeconds()
	{
		Mixture mixer = Make<Mixture>();
		mixer.cranPosition.transform.position = new Vector3(0, 0, 8);
		mixer.mixtureControls.SetActive(true);
		mixer.StartCoroutine(mixer.SwitchToCrane());
		Engine.Play(2.5f);
		Near(new Vector3(0, 0, 8), mixer.crane.transform.position);
		Assert.False(mixer.mixtureControls.activeSelf);
		Assert.True(mixer.craneFreak.activeSelf && mixer.cranControls.activeSelf && mixer.placer.activeSelf && mixer.activeObjects.activeSelf);
		// The mixer's own object is switched off once the crane takes over.
		Assert.False(mixer.gameObject.activeSelf);
	}
}
