/*
 * Tests for the progress bar against SceneTest's mission of 4 tasks with the skip offered at 50%.
 * Each Progress(100) call counts one task, and the fill and percentage text update after time
 * passes. Further tests cover credits in level 12 and the dumper and swimming character scripts,
 * which report into the same bar.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : SceneTest
{
	readonly ProgressBar bar;

	public ProgressTests()
	{
		bar = Make<ProgressBar>();
	}

	[Theory]
	[InlineData(9, false, null)]
	[InlineData(6, true, "")]
	[InlineData(1, true, "0%")]
	public void StartShowsBarOutsideLevels9And10(int level, bool shown, string text)
	{
		Preferences.Instance.Level = level;
		// Level 9 hides the bar, leaves its text null, sets the fill to 1 and counts no tasks.
		// Level 6 shows the bar with empty text, and level 1 shows "0%". Where the bar is shown,
		// totalObjects takes the mission's 4 tasks.
		Engine.Play(0.02f);
		Assert.Equal(shown, bar.progressBar.activeSelf);
		Assert.Equal(text, bar.progressCount.text);
		Assert.Equal(shown ? 0 : 1, bar.fillImage.fillAmount);
		Assert.Equal(shown ? 4 : 0, bar.totalObjects);
	}

	[Fact]
	public void ProgressCountsTasksOffersSkipOnceAndCompletesAtThreshold()
	{
		Engine.Play(0.02f);
		bar.Progress(100);
		Engine.Play(2);
		// One task of four gives 1/4 = 0.25 and "25%".
		Assert.Equal(0.25f, bar.fillImage.fillAmount, 3);
		Assert.Equal("25%", bar.progressCount.text);
		Assert.False(bar.skipScreen.activeSelf);
		// The second task reaches 50%, which opens the skip screen and the briefing.
		bar.Progress(100);
		Engine.Play(0.02f);
		Assert.True(bar.skipScreen.activeSelf);
		Assert.True(mission.briefing.activeSelf);
		Assert.StartsWith("You have completed your basic work", mission.txtStory.text);
		bar.skipScreen.SetActive(false);
		Engine.Play(2);
		// The third task, at 75%, does not offer the skip again after it was closed.
		bar.Progress(100);
		Engine.Play(2);
		Assert.False(bar.skipScreen.activeSelf);
		Assert.False(game.levelCompleteScreen.activeSelf);
		bar.Progress(100);
		Engine.Play(2);
		Assert.Equal("100%", bar.progressCount.text);
		// The text already shows 100%, but the complete screen appears only one step later.
		Assert.False(game.levelCompleteScreen.activeSelf);
		Engine.Play(0.02f);
		Assert.True(game.levelCompleteScreen.activeSelf);
		game.levelCompleteScreen.SetActive(false);
		// Once closed, the complete screen is not reopened.
		Engine.Play(1);
		Assert.False(game.levelCompleteScreen.activeSelf);
	}

	[Fact]
	public void ThresholdInLevel12ShowsCreditsInsteadOfCompleting()
	{
		Preferences.Instance.Level = 12;
		// With one task, a single Progress call reaches 100%. In level 12 this shows credits
		// instead of the complete screen, even after 5 s.
		mission.taskToDo = 1;
		bar.allControls.SetActive(true);
		bar.craneConstrols.SetActive(true);
		Engine.Play(0.02f);
		bar.Progress(100);
		Engine.Play(0.02f);
		Assert.True(bar.sabloCredits.activeSelf);
		Assert.False(bar.allControls.activeSelf || bar.craneConstrols.activeSelf);
		Engine.Play(5);
		Assert.False(game.levelCompleteScreen.activeSelf);
	}

	[Fact]
	public void ShowCredetsHidesControls()
	{
		bar.allControls.SetActive(true);
		bar.craneConstrols.SetActive(true);
		bar.ShowCredets();
		Assert.True(bar.sabloCredits.activeSelf);
		Assert.False(bar.allControls.activeSelf || bar.craneConstrols.activeSelf);
	}

	[Theory]
	[InlineData(2, false)]
	[InlineData(3, true)]
	public void DumperCountsFinalInLevel2AndIsDestroyedInLevel3(int level, bool destroyed)
	{
		Preferences.Instance.Level = level;
		PickObjects dumper = Make<PickObjects>();
		Engine.Play(0.02f);
		Touch(dumper, "OnTriggerEnter", "Final");
		Touch(dumper, "OnCollisionEnter", "Destroyer");
		Engine.Play(2);
		// Unity's overloaded null check makes a destroyed script compare as false. In level 2 the
		// Final trigger counts one task, while in level 3 the Destroyer removes the dumper and
		// nothing is counted.
		Assert.Equal(destroyed, !dumper);
		Assert.Equal(destroyed ? "0%" : "25%", bar.progressCount.text);
	}

	[Fact]
	public void CharacterWalksThenSwimsAndHandsOverToFirstPerson()
	{
		Sliding character = Make<Sliding>(typeof(Animator), typeof(FollowWayPoints));
		FollowWayPoints walker = character.GetComponent<FollowWayPoints>();
		walker.wayPoints = new[] { new GameObject("A").transform, new GameObject("B").transform };
		walker.wayPoints[0].position = new Vector3(0, 0, 10);
		walker.wayPoints[1].position = new Vector3(0, 0, 20);
		character.newPos.position = new Vector3(5, -1, 0);
		character.startPos.position = new Vector3(-5, 0, 0);
		character.waterPrefab.tag = "Water";
		Engine.Play(1.5f);
		// Starting from the origin, z = 15 is 10 units to A plus 5 toward B.
		Near(new Vector3(0, 0, 15), character.transform.position);
		Touch(character, "OnTriggerEnter", "Water");
		Assert.True(character.GetComponent<Animator>().GetBool("swim"));
		// Only waterPrefab carries the Water tag at this point.
		Assert.Single(GameObject.FindGameObjectsWithTag("Water"));
		Engine.Play(4.98f);
		Near(new Vector3(5, -1, 0), character.transform.position);
		Assert.Equal("25%", bar.progressCount.text);
		Assert.False(game.blinkScreen.activeSelf);
		// At 5 s in the water the blink starts and the water is removed, after the task was
		// already counted at 4.98 s.
		Engine.Play(0.02f);
		Assert.True(game.blinkScreen.activeSelf);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Water"));
		// The character moves to startPos, stops swimming, hands over to first person, and resets
		// its walker to waypoint 0 at speed 10 before hiding itself.
		Engine.Play(1.5f);
		Near(new Vector3(-5, 0, 0), character.transform.position);
		Assert.False(character.GetComponent<Animator>().GetBool("swim"));
		Assert.True(character.firstPersion.activeSelf && character.walkControls.activeSelf);
		Assert.Same(character.firstPersion.transform, character.controller.Anchor);
		Assert.Equal(0, walker.currentWayPointID);
		Assert.Equal(10, walker.speed);
		Assert.False(character.gameObject.activeSelf);
	}
}
