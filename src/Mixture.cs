/*
 * Drives the concrete mixer's scripted sequences for several levels, using
 * Preferences.Instance.Level to choose each branch. Every frame the drum spins. Reaching a
 * "Destination" trigger parks the mixer in level 7, where the player unloads concrete with
 * UnloadMixture. In level 5 the same trigger counts progress and starts the hand-over to the pump.
 * The Switch coroutines reposition vehicles and toggle control objects to pass the player to the
 * pump, forklift or crane. They only run through StartCoroutine, and their fixed waits leave time
 * for the GameManager screen blink to cover the change.
 */
using com.ootii.Cameras;
using DG.Tweening;
using System.Collections;
using UnityEngine;
/// <summary>
/// Attach this script with Mixture car
/// </summary>
public class Mixture : MonoBehaviour
{
	[Header("Mixture Controlls")]
	public float speed = 10;
	bool moveRight = true;
	public GameObject rotatePart;
	public GameObject btnUnlod;
	public GameObject fillingParticles;
	public GameObject controls;
	public GameObject thrower;
	public GameObject fillingConcrete;
	public Transform newPosition;

	[Header("Switch to pump")]
	public GameObject pump;
	public GameObject level5NewPosition;
	public GameObject pumpFillingObject;
	public GameObject camFollwPart;
	public GameObject pumpControls;

	[Header("Switch to ForkLifter")]
	public GameObject forkLifter;
	public GameObject forkLifterContrls;
	public GameObject forLifterPosition;
	public GameObject mixtureControls;
	public GameObject loader;
	public GameObject loaderPosition;
	public GameObject activForForklifter;

	[Header("Switch to Crane")]
	public GameObject crane;
	public GameObject craneFreak;
	public GameObject cranControls;
	public GameObject cranPosition;
	public GameObject placer;
	public GameObject activeObjects;


	// Use this for initialization
	void Start()
	{
		if (Preferences.Instance.Level == 4)
		{
			thrower.SetActive(true);
		}

		if (Preferences.Instance.Level == 9)
		{
			fillingParticles.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Spins the drum about its local X axis at 50 degrees per second, independent of frame
		// rate.
		rotatePart.transform.Rotate(Vector3.right * 50 * Time.deltaTime);
	}

	public void UnloadMixture()
	{
		btnUnlod.SetActive(false);
		// Tilts the drum to fixed local angles over 2 seconds. Then it starts the pour particles
		// and sinks the concrete mesh to local Y -2.22 over 20 seconds. Only level 5 completes the
		// level when the concrete has finished sinking.
		rotatePart.transform.DOLocalRotate(new Vector3(0, 270, 40), 2, RotateMode.Fast).OnComplete(() =>
		{
			fillingParticles.SetActive(true);
			fillingConcrete.transform.DOLocalMoveY(-2.22f, 20, false).OnComplete(() =>
			{
				if (Preferences.Instance.Level == 5)
				{
					FindObjectOfType<GameManager>().LevelComplete();
				}

			});
		});
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Destination")
		{
			// The trigger is destroyed so this branch fires only once per destination.
			Destroy(other.gameObject);
			// A drag of 200 brings the rigidbody almost to a stop at the destination.
			gameObject.GetComponent<Rigidbody>().drag = 200;
			if (Preferences.Instance.Level == 7)
			{
				FindObjectOfType<GameManager>().BlinkingScreen();
				// Parking runs 1.5 seconds after the blink starts, so the teleport happens while
				// the screen is blinking.
				Invoke("ParkMixture", 1.5f);
			}
			else if (Preferences.Instance.Level == 5)
			{
				FindObjectOfType<ProgressBar>().Progress(100);
				FindObjectOfType<GameManager>().BlinkingScreen();
				StartCoroutine(SwitchToPump());
			}
		}
		else if (other.gameObject.name == "GameOver")
		{
			FindObjectOfType<GameManager>().GameOver();
		}
	}

	/// <summary>
	/// Teleports the mixer onto newPosition, shows the unload controls and starts the button pulse
	/// before the briefing appears.
	/// </summary>
	void ParkMixture()
	{
		controls.SetActive(true);
		BlinkingButton();
		transform.position = newPosition.transform.position;
		transform.rotation = newPosition.transform.rotation;
		FindObjectOfType<MissionAI>().txtStory.text = "Press button to fill area";
		FindObjectOfType<MissionAI>().ShowBriefening();
	}

	/// <summary>
	/// Repeats itself through tween callbacks: it shrinks to 0.9 over 0.5 seconds and returns to 1
	/// over 0.5 seconds, so each pulse takes 1 second. Nothing in this class stops the loop.
	/// </summary>
	void BlinkingButton()
	{
		btnUnlod.transform.DOScale(0.9f, 0.5f).OnComplete(() =>
		{
			btnUnlod.transform.DOScale(1, 0.5f).OnComplete(() =>
			{
				BlinkingButton();
			});
		});
	}

	/// <summary>
	/// Timeline from the call: at 1.5 s drive controls hide and the mixer moves to the pump spot
	/// with the camera on the pump. At 6.5 s the screen blinks. At 8 s the pump controls and
	/// briefing appear.
	/// </summary>
	public IEnumerator SwitchToPump()
	{
		yield return new WaitForSeconds(1.5f);
		FindObjectOfType<MissionAI>().driveControls.SetActive(false);

		gameObject.transform.position = level5NewPosition.transform.position;
		gameObject.transform.rotation = level5NewPosition.transform.rotation;

		FindObjectOfType<CameraController>().Anchor = pump.transform;
		fillingParticles.SetActive(true);
		yield return new WaitForSeconds(5f);
		FindObjectOfType<GameManager>().BlinkingScreen();
		yield return new WaitForSeconds(1.5f);
		pumpControls.SetActive(true);
		FindObjectOfType<CameraController>().Anchor = camFollwPart.transform;
		FindObjectOfType<MissionAI>().txtStory.text = "Press button to operate filling machinary";
		FindObjectOfType<MissionAI>().ShowBriefening();
	}

	public IEnumerator SwitchToForkLifter()
	{
		yield return new WaitForSeconds(2.5f);
		// Driving control passes from the mixer to the forklift, so only one vehicle responds to
		// input.
		forkLifter.GetComponent<RCC_CarControllerV3>().canControl = true;
		GetComponent<RCC_CarControllerV3>().canControl = false;
		forkLifterContrls.SetActive(true);
		mixtureControls.SetActive(false);
		activForForklifter.SetActive(true);
		loader.transform.position = loaderPosition.transform.position;
		loader.transform.rotation = loaderPosition.transform.rotation;
		forkLifter.transform.position = forLifterPosition.transform.position;
		forkLifter.transform.rotation = forLifterPosition.transform.rotation;
		// Turns on the forklift's first child and turns off the mixer's first child.
		forkLifter.transform.GetChild(0).gameObject.SetActive(true);
		transform.GetChild(0).gameObject.SetActive(false);
		FindObjectOfType<UnityStandardAssets.Cameras.FreeLookCam>().SetTarget(forkLifter.transform);
	}

	public IEnumerator SwitchToCrane()
	{
		yield return new WaitForSeconds(2.5f);
		crane.transform.position = cranPosition.transform.position;
		crane.transform.rotation = cranPosition.transform.rotation;
		mixtureControls.SetActive(false);
		craneFreak.SetActive(true);
		cranControls.SetActive(true);
		placer.SetActive(true);
		activeObjects.SetActive(true);

		// Deactivating this object also stops its coroutines, so this must stay the final step.
		gameObject.SetActive(false);
	}
}
