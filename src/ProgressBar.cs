/*
 * Shows task progress as a fill image and a percentage text; levels 9 and 10 never show it. Start
 * reads the task count and the skip threshold from MissionAI. Each Progress call counts one
 * finished task and tweens the fill over 2 seconds. During the tween, reaching completeValue
 * completes the level, or shows the credits in level 12. Reaching completePercetage first offers
 * the skip screen once.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Attach this script with a Progress bar
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public GameObject progressBar;
	public GameObject sabloCredits;
	public GameObject allControls;
	public GameObject craneConstrols;
	public Text progressCount;
	public Image fillImage;
	public GameObject skipScreen;
	public int totalObjects;
	float percentage;
	int currCount;
	public float completePercetage = 50;
	bool once;

	// Use this for initialization
	void Start()
	{
		if (Preferences.Instance.Level != 9 && Preferences.Instance.Level != 10)
		{
			progressBar.SetActive(true);

			totalObjects = FindObjectOfType<MissionAI>().taskToDo;
			completePercetage = FindObjectOfType<MissionAI>().completePercentage;
			currCount = 0;
			// Integer division, so with currCount at 0 this is 0.
			percentage = currCount / totalObjects;
			if (Preferences.Instance.Level == 6)
				progressCount.text = string.Empty;
			else
				progressCount.text = percentage + "%";
			fillImage.fillAmount = percentage / 100;
		}

	}

	/// <summary>
	/// Call this function for progress using objects
	/// </summary>
	/// <param name="completeValue"></param>
	public void Progress(int completeValue)
	{
		currCount++;
		// The argument is a percentage threshold, not an amount. Example: 3 of 4 tasks gives 75,
		// which is below the usual 100.
		percentage = (float)currCount / totalObjects * 100;
		progressCount.text = percentage.ToString();

		fillImage.DOFillAmount(percentage / 100, 2).OnUpdate(() =>
		{
			progressCount.text = ((int)(fillImage.fillAmount * 100)).ToString() + "%";

			// This check runs on every tween update, so once the threshold is met the branch runs
			// on each update frame during the 2-second tween; the completion is scheduled once.
			if (percentage >= completeValue)
			{
				if (Preferences.Instance.Level == 12)
				{
					sabloCredits.SetActive(true);
					allControls.SetActive(false);
					craneConstrols.SetActive(false);
				}
				else if (!IsInvoking("WaitInComplete"))
				{
					Invoke("WaitInComplete", 2f);
				}
			}
			else if (percentage >= completePercetage && once == false)
			if(Preferences.Instance.Level <= 12)
			{
				// percentage is already the target value, so this fires on the first update frame;
				// once keeps the skip offer to one time.
				once = true;
				FindObjectOfType<MissionAI>().txtStory.text = "You have completed your basic work. If you want skip, please press skip button";
				FindObjectOfType<MissionAI>().ShowBriefening();
				skipScreen.SetActive(true);
			}
		}).WaitForCompletion();

	}

	/// <summary>
	/// Call this function for show screen after complete last mission
	/// </summary>
	public void ShowCredets()
	{
		sabloCredits.SetActive(true);
		allControls.SetActive(false);
		craneConstrols.SetActive(false);
	}

	/// <summary>
	/// Called by name 2 seconds after the completion threshold is reached.
	/// </summary>
	void WaitInComplete()
	{
		FindObjectOfType<GameManager>().LevelComplete();
	}


}
