/*
 * Tests the smaller machines and the screens against the shared scene fixture: the conveyor, the
 * pump's level branches and filling sequence, the two cars' collisions and deaths, and the
 * GameManager's screens. Each test sets Level or fields before playing frames, because the
 * scripts' Start reads them on the first frame.
 */
using UnityEngine;
using Xunit;

public class MachineTests : SceneTest
{
	[Fact]
	public void ConveyorScrollsItsOwnMaterial()
	{
		// The Renderer is added because the script scrolls that object's own material.
		MoveOfset conveyor = Make<MoveOfset>(typeof(Renderer));
		Engine.Play(2);
		// 100 frames give an x offset of 1, that is 0.01 a frame.
		Assert.Equal(1f, conveyor.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 3);
	}

	[Theory]
	[InlineData(5)]
	[InlineData(1)]
	[InlineData(9)]
	public void PumpControlsByLevel(int level)
	{
		// Set before the pump exists, so its Start on the next frame reads it.
		Preferences.Instance.Level = level;
		PumpFiller pump = Make<PumpFiller>();
		pump.controlsParent.SetActive(true);
		Engine.Play(0.02f);
		// After one frame only level 1 keeps the pump controls on.
		Assert.Equal(level == 1, pump.controlsParent.activeSelf);
		pump.controlsParent.SetActive(false);
		// Switched off first, so a later true can only come from the level-9 branch.
		Engine.Play(10);
		Assert.Equal(level == 9, game.blinkScreen.activeSelf);
		Engine.Play(1.5f);
		// 1.5 s after the blink, matching the move hidden behind it.
		Assert.Equal(level == 9, pump.controlsParent.activeSelf);
		Assert.Equal(level == 9, cameraRig.Anchor == pump.part2.transform);
		Assert.Equal(level == 9, mission.briefing.activeSelf);
	}

	[Fact]
	public void PumpTurnsUnfoldsAndCompletesOnThirdMission()
	{
		PumpFiller pump = Make<PumpFiller>();
		// Added switched off so that CommingUp's enabling of it can be seen.
		BoxCollider detector = pump.collectionDetector.AddComponent<BoxCollider>();
		detector.enabled = false;
		pump.DownPointerLeft();
		Engine.Play(1);
		// One second with the left pointer held turns the base 10 degrees.
		Assert.Equal(10, pump.basePart.transform.localEulerAngles.y, 3);
		pump.DownPointerRight();
		Engine.Play(1);
		pump.UpPointerRight();
		pump.UpPointerLeft();
		Engine.Play(1);
		// After a second with both pointers down the base is expected back at 0, and releasing
		// both keeps it there.
		Turned(new Vector3(0, 0, 0), pump.basePart.transform.localRotation);
		GameObject button = new GameObject("Fill");
		pump.StartFilling(button);
		Assert.False(button.activeSelf);
		Engine.Play(5);
		// Halfway through: part6 has reached 310 degrees while the controls are still hidden.
		Assert.Equal(310, pump.part6.transform.localEulerAngles.z, 3);
		Assert.False(pump.controls.activeSelf);
		Engine.Play(5);
		Assert.Equal(270, pump.part5.transform.localEulerAngles.z, 3);
		Assert.True(pump.controls.activeSelf && pump.fillingParticles.activeSelf && pump.pointArrow.activeSelf);
		Assert.Same(pump.fillingParticles.transform, cameraRig.Anchor);
		pump.gameObject.SendMessage("CommingUp");
		Assert.True(detector.enabled);
		// Only the third call shows the level-complete screen.
		pump.MissionDone();
		pump.MissionDone();
		Assert.False(game.levelCompleteScreen.activeSelf);
		pump.MissionDone();
		Assert.True(game.levelCompleteScreen.activeSelf);
	}

	[Fact]
	public void FasterCarDamagesTheOther()
	{
		Player player = Make<Player>(typeof(RCC_CarControllerV3));
		Enemy enemy = Make<Enemy>(typeof(RCC_CarControllerV3));
		player.gameObject.tag = "Player";
		enemy.gameObject.tag = "Enemy";
		player.GetComponent<RCC_CarControllerV3>().speed = 20;
		enemy.GetComponent<RCC_CarControllerV3>().speed = 10;
		// Player 20 against enemy 10: only the player's message counts, since damage goes to the
		// slower car.
		player.gameObject.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject));
		enemy.gameObject.SendMessage("OnCollisionEnter", new Collision(player.gameObject));
		Assert.Equal(90, enemy.health);
		Assert.Equal(0.9f, enemy.helthbar.fillAmount, 3);
		Assert.Equal(100, player.health);
		enemy.GetComponent<RCC_CarControllerV3>().speed = 30;
		// Now the enemy is faster at 30, so only the player loses 10.
		enemy.gameObject.SendMessage("OnCollisionEnter", new Collision(player.gameObject));
		player.gameObject.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject));
		Assert.Equal(90, player.health);
		Assert.Equal(0.9f, player.helthbar.fillAmount, 3);
		Assert.Equal(90, enemy.health);
	}

	[Fact]
	public void DeathAtZeroLeavesDeadBodyAndOnlyPlayerEndsGame()
	{
		Enemy enemy = Make<Enemy>();
		enemy.transform.position = new Vector3(3, 0, 0);
		enemy.deadBody.tag = "Wreck";
		enemy.health = 10;
		// Health 10 minus 10 reaches 0, so the enemy is destroyed and its dead body is made at (3,
		// 0, 0).
		enemy.ReduceHeal();
		Assert.False((bool)enemy);
		// Found by tag because the stub's Instantiate copies the tag.
		Near(new Vector3(3, 0, 0), GameObject.FindGameObjectsWithTag("Wreck")[0].transform.position);
		Assert.False(game.gameOverScreen.activeSelf);
		Player player = Make<Player>();
		player.health = 20;
		// 20 to 10: still alive; the next call reaches 0.
		player.ReduceHeal();
		Assert.True((bool)player);
		player.ReduceHeal();
		Assert.False((bool)player);
		Assert.True(game.gameOverScreen.activeSelf);
	}

	[Fact]
	public void ScreensShowAndBlinkCoversChangesAtOneAndAHalfSeconds()
	{
		game.LevelComplete();
		game.GameOver();
		mission.ShowBriefening();
		Assert.True(game.levelCompleteScreen.activeSelf && game.gameOverScreen.activeSelf && mission.briefing.activeSelf);
		game.BlinkingScreen();
		Assert.True(game.blinkScreen.activeSelf);
		Engine.Play(1.5f);
		Assert.True(game.blinkScreen.activeSelf);
		// 3 s in all, the blink's length, hides the screen again.
		Engine.Play(1.5f);
		Assert.False(game.blinkScreen.activeSelf);
	}
}
