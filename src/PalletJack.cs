/*
 * Handles the pallet jack's pickup and drop-off. Colliding with a "PickAble" object tweens it onto
 * objectPos, parents it to the lifter and raises it. FixedUpdate moves the lifter between
 * lifterHeightMin and lifterHeightMax. Inside the "Final" trigger an unload button appears; Unload
 * lowers the lifter, and at the bottom the object is released and marked placed. Colliding with
 * the loader hands the carried object to it and, outside levels 3 and 9, passes the player to the
 * loader.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class PalletJack : MonoBehaviour
{
	public GameObject lifter;
	public float moveSpeed = 1.0f;
	public bool picked;
	public bool placed;
	public GameObject loader;
	public GameObject loaderPlacePos;
	public GameObject level7Position;
	public float lifterHeightMin = -0.73f;
	public float lifterHeightMax = 0.5f;
	public GameObject driveControls;
	public GameObject btnUnload;
	public int totalObjects;
	public float heighForRigid = 1.4f;
	public bool moveUp;
	public bool moveDown;
	public GameObject myObject;
	public Transform objectPos;

	[Header("Switch to Loader")]
	public GameObject forkLifterControl; 
	public GameObject freeRegCam; 
	public GameObject playerCam; 
	public GameObject arrows;

	// Use this for initialization
	void Start()
	{
		// Counted once at start; untagging dropped objects later does not change this number.
		totalObjects = GameObject.FindGameObjectsWithTag("PickAble").Length;
		if (Preferences.Instance.Level == 7)
		{
			gameObject.transform.position = level7Position.transform.position;
			gameObject.transform.rotation = level7Position.transform.rotation;
			GetComponent<RCC_CarControllerV3>().canControl = false;
			// In level 7 the jack is parked at a fixed spot with driving turned off.
			gameObject.isStatic = true;
		}

	}

	void FixedUpdate()
	{
		if (moveUp)
		{ /* Make sure we don't move above the heightMax */
			if (lifter.transform.localPosition.y >= lifterHeightMax)
			{ return; }
			lifter.transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
		}
		if (moveDown)
		{/* Make sure we don't move below the heightMin */
			if (lifter.transform.localPosition.y <= lifterHeightMin)
			{
				// Release happens once, at the bottom limit. The "Untagged" tag keeps the dropped
				// object from matching the PickAble check again.
				if (myObject)
				{
					if (placed == false)
					{
						myObject.transform.parent = null;
						myObject.tag = "Untagged";
						myObject = null;
						placed = true;
						btnUnload.SetActive(false);
						if (picked == true)
						{
							picked = false;
						}
					}

				}
				return;
			}
			lifter.transform.Translate(Vector3.down * Time.deltaTime * moveSpeed);
		}
	}

	void OnTriggerStay(Collider other)
	{
		// Runs every physics step while inside "Final", so the button reappears until an object is
		// placed.
		if (other.gameObject.name == "Final")
		{
			if (placed == false)
			{
				btnUnload.SetActive(true);
			}
		}
	}

	public void Unload()
	{
		moveDown = true; moveUp = false;
	}

	public void OnCollisionEnter(Collision other)
	{

		if (other.gameObject.tag == "PickAble" && picked == false)
		{
			// Driving is frozen during the 1-second snap onto the forks.
			GetComponent<RCC_CarControllerV3>().canControl = false;
			myObject = other.gameObject;
			myObject.GetComponent<BoxCollider>().enabled = false;
			myObject.transform.DORotate(new Vector3(objectPos.transform.eulerAngles.x, objectPos.transform.eulerAngles.y, objectPos.transform.eulerAngles.z), 1, RotateMode.Fast);
			myObject.transform.DOMove(objectPos.transform.position, 1, false).OnComplete(() =>
			{
				GetComponent<RCC_CarControllerV3>().canControl = true;
				myObject.transform.parent = lifter.transform;
				if (myObject.transform.Find("Arrow") != null)
					myObject.transform.Find("Arrow").gameObject.SetActive(false);
				moveUp = true;
				moveDown = false;
				placed = false;
			});


			// Set before the tween ends, so further PickAble collisions during the snap are
			// ignored.
			picked = true;
		}
		else if (other.gameObject.tag == "Loader" && other.gameObject.name == "Loader")
		{
			if (myObject != null)
			{
				myObject.transform.parent = other.transform;
				myObject.GetComponent<BoxCollider>().enabled = false;
				myObject.transform.DORotate(new Vector3(loaderPlacePos.transform.eulerAngles.x, loaderPlacePos.transform.eulerAngles.y, loaderPlacePos.transform.eulerAngles.z), 2, RotateMode.Fast);
				myObject.transform.DOMove(loaderPlacePos.transform.position, 1, false).OnComplete(() =>
				{
					// Levels 9 and 3 keep the player on the pallet jack after the hand-over.
					if (Preferences.Instance.Level != 9 && Preferences.Instance.Level != 3)
					{
						FindObjectOfType<GameManager>().BlinkingScreen();
						StartCoroutine(SwitchToLoader());
					}
				});
				// Clearing the reference means the lifter's bottom-limit release no longer applies
				// to this object, and the forks are free to pick up the next one.
				myObject = null;
				picked = false;
			}
		}
		else if (other.gameObject.name == "Truck")
		{
			if (myObject != null)
			{
				// Only the reference is dropped; the object keeps its current parent.
				myObject = null;
			}
		}
	}

	/// <summary>
	/// After 2 seconds it swaps to the drive controls and RCC camera, gives the loader input and
	/// removes it from the jack.
	/// </summary>
	IEnumerator SwitchToLoader()
	{
		yield return new WaitForSeconds(2f);
		gameObject.transform.GetChild(0).gameObject.SetActive(false);
		driveControls.SetActive(true);
		forkLifterControl.SetActive(false);
		freeRegCam.SetActive(false);
		playerCam.SetActive(true);
		playerCam.GetComponent<RCC_Camera>().playerCar = loader.transform;
		arrows.SetActive(true);
		loader.GetComponent<RCC_CarControllerV3>().canControl = true;
		loader.transform.GetChild(0).gameObject.SetActive(true);
		GetComponent<RCC_CarControllerV3>().canControl = false;
		FindObjectOfType<MissionAI>().txtStory.text = "Drive to the construction site";
	}
}
