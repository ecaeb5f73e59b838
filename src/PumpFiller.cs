/*
 * Runs the concrete pump. Pointer down and up handlers set flags that turn the base about Y in
 * Update. StartFilling unfolds two boom sections in turn, then shows the operating controls and
 * the pour particles. In level 5 the controls start hidden. In level 9 they appear after a
 * 10-second wait, a screen blink and a further 1.5 seconds. The level completes on the third
 * MissionDone call.
 */
using UnityEngine;
using DG.Tweening;
using com.ootii.Cameras;
/// <summary>
/// Attach this script with Pump
/// </summary>
public class PumpFiller : MonoBehaviour
{
	public float rotateSpeed = 10;
	public GameObject controls;
	public GameObject controlsParent;
	public GameObject basePart;
	public GameObject part6;
	public GameObject part5;
	public GameObject part4;
	public GameObject part3;
	public GameObject part2;
	public GameObject fillingParticles;
	public GameObject pointArrow;
	bool moveLeft;
	bool moveRight;
	public GameObject collectionDetector;
	int count;
	// Use this for initialization
	void Start()
	{
		if (Preferences.Instance.Level == 5 || Preferences.Instance.Level == 9)
		{
			controlsParent.SetActive(false);
		}
		else
			controlsParent.SetActive(true);

		if (Preferences.Instance.Level == 9)
		{
			Invoke("Blinking", 10f);
		}
	}

	void Blinking()
	{
		FindObjectOfType<GameManager>().BlinkingScreen();
		Invoke("ForLevel9", 1.5f);
	}

	void ForLevel9()
	{
		controlsParent.SetActive(true);
		FindObjectOfType<CameraController>().Anchor = part2.transform;
		FindObjectOfType<MissionAI>().txtStory.text = "Press button to operate filling machinary";
		FindObjectOfType<MissionAI>().ShowBriefening();
	}

	void Update()
	{
		if (moveRight == true)
		{
			// If both buttons are held, turning right wins.
			basePart.transform.Rotate(Vector3.down * rotateSpeed * Time.deltaTime);
		}
		else if (moveLeft == true)
		{
			basePart.transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
		}
	}

	public void StartFilling(GameObject button)
	{
		button.SetActive(false);
		// The full unfold takes 10 seconds, 5 for each section, before the controls appear.
		part6.transform.DOLocalRotate(new Vector3(0, 0, -50), 5, RotateMode.Fast).OnComplete(() =>
		{
			part5.transform.DOLocalRotate(new Vector3(0, 0, -90), 5, RotateMode.Fast).OnComplete(() =>
			{
				print("Start Now");
				controls.SetActive(true);
				fillingParticles.SetActive(true);
				FindObjectOfType<CameraController>().Anchor = fillingParticles.transform;
				pointArrow.SetActive(true);
			});
		});
	}

	void CommingUp()
	{
		collectionDetector.GetComponent<BoxCollider>().enabled = true;
	}

	public void MissionDone()
	{
		count++;
		// Calls after the third also reach LevelComplete again.
		if (count >= 3)
		{
			FindObjectOfType<GameManager>().LevelComplete();
		}
	}

	public void DownPointerLeft()
	{
		moveLeft = true;
	}
	public void UpPointerLeft()
	{
		moveLeft = false;
	}

	public void DownPointerRight()
	{
		moveRight = true;
	}

	public void UpPointerRight()
	{
		moveRight = false;
	}
}
