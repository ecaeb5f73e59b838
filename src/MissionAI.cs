/*
 * Holds the level's mission: the number of tasks that the progress bar counts, the percentage at
 * which the skip offer comes, the drive controls and the briefing with its story text.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Attach this script with Mission manager
/// </summary>
public class MissionAI : MonoBehaviour
{
	public Text txtStory;
	public GameObject briefing;
	public GameObject driveControls;
	public int taskToDo;
	public float completePercentage;

	public void ShowBriefening()
	{
		briefing.SetActive(true);
	}
}
