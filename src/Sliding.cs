/*
 * On entering "Water", the character swims, stops following waypoints, jumps to newPos, counts
 * progress and spawns a water effect that lasts 5 seconds. Five seconds later the screen blinks.
 * After another 1.5 seconds the character is reset to startPos and its waypoint state is restored.
 * It then hands the camera to the first-person object and switches itself off.
 */
using UnityEngine;
using com.ootii.Cameras;
using DG.Tweening;
/// <summary>
/// Attach this script  with Character
/// </summary>
public class Sliding : MonoBehaviour
{
	public Transform newPos;
	public Transform startPos;
	public CameraController controller;
	public GameObject firstPersion;
	public GameObject walkControls;
	public GameObject waterPrefab;
	public Transform postion;
	Animator anim;
	// Use this for initialization
	void Start()
	{
		anim = gameObject.GetComponent<Animator>();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Water")
		{
			anim.SetBool("swim", true);
			// A speed of 0 halts waypoint following while the character swims.
			gameObject.GetComponent<FollowWayPoints>().speed = 0;
			gameObject.transform.position = newPos.transform.position;
			gameObject.transform.rotation = newPos.transform.rotation;
			Invoke("BlankScreen", 5f);
			FindObjectOfType<ProgressBar>().Progress(100);
			GameObject water = Instantiate(waterPrefab, postion.transform.position, Quaternion.identity);
			Destroy(water, 5f);
		}
	}

	void BlankScreen()
	{
		FindObjectOfType<GameManager>().BlinkingScreen();
		Invoke("Reposition", 1.5f);
	}

	void Reposition()
	{
		gameObject.transform.position = startPos.transform.position;
		gameObject.transform.rotation = startPos.transform.rotation;
		anim.SetBool("swim", false);
		firstPersion.SetActive(true);
		controller.Anchor = firstPersion.transform;
		// Waypoint state is restored to the first point and speed 10 before the object is switched
		// off.
		gameObject.GetComponent<FollowWayPoints>().currentWayPointID = 0;
		gameObject.GetComponent<FollowWayPoints>().speed = 10;
		walkControls.SetActive(true);
		// Switching off last lets the Invoke chain finish first and leaves the first-person object
		// in control.
		gameObject.SetActive(false);
	}

}
