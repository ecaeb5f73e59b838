/*
 * Shows the level's end screens. BlinkingScreen covers the view for 3 seconds, so that a move
 * the scripts make 1.5 seconds after the blink starts happens behind it.
 */
using UnityEngine;
/// <summary>
/// Attach this script with Game manager
/// </summary>
public class GameManager : MonoBehaviour
{
	public GameObject levelCompleteScreen;
	public GameObject gameOverScreen;
	public GameObject blinkScreen;

	public void LevelComplete()
	{
		levelCompleteScreen.SetActive(true);
	}

	public void GameOver()
	{
		gameOverScreen.SetActive(true);
	}

	public void BlinkingScreen()
	{
		blinkScreen.SetActive(true);
		Invoke("HideBlink", 3f);
	}

	void HideBlink()
	{
		blinkScreen.SetActive(false);
	}
}
