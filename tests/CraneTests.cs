/*
 * Drives a MobileTowerCrane from the shared scene fixture by setting its four state fields and
 * playing frames, then reads the parts' angles, positions and scales. One test checks a single
 * step's sizes, one the limits in both directions, one the idle and stopped cases, and one the
 * game-over contact.
 */
using UnityEngine;
using Xunit;

public class CraneTests : SceneTest
{
	readonly MobileTowerCrane crane;

	public CraneTests()
	{
		crane = Make<MobileTowerCrane>();
		// Body limits are -2 to 3 and boom limits -3 to 3.
		crane.minBody = -2;
		crane.maxBody = 3;
		crane.minLBow = -3;
		crane.maxLBow = 3;
		// The extension parts are turned so that their local back runs along the parent's X.
		crane.extendPart1.transform.localEulerAngles = new Vector3(0, 270, 0);
		crane.extendPart1.transform.localPosition = new Vector3(-0.08f, 0, 0);
		crane.followPoint.position = new Vector3(1, 2, 3);
	}

	/// <summary>
	/// Maps angles read back in [0, 360) to signed ones; for example 358 becomes -2, so the
	/// negative limits can be compared.
	/// </summary>
	static float Signed(float angle) => angle > 180 ? angle - 360 : angle;

	void States(int state)
	{
		// One value for all four controls; tests override single ones afterwards.
		crane.StateBody = crane.StateLBow = crane.StateExtexShrink = crane.DownUpStat = state;
	}

	[Fact]
	public void EachStepMovesEveryPartByItsStep()
	{
		States(1);
		crane.DownUpStat = -1;
		// Five frames: a body y of 2 means 0.4 degrees a frame, and a boom z of 1.5 means 0.3.
		Engine.Play(0.1f);
		Assert.True(crane.operatingControls.activeSelf);
		Near(new Vector3(1, 2, 3), crane.hook.transform.position);
		Assert.Equal(2, crane.body.localEulerAngles.y, 3);
		Assert.Equal(1.5f, crane.lBow.localEulerAngles.z, 3);
		Assert.Equal(0.006111f, crane.rope.transform.localScale.y, 5);
		Assert.True(crane.extendPart1.transform.localPosition.x > -0.08f);
		Assert.True(crane.audioSource.enabled);
	}

	[Fact]
	public void PartsStopAtTheirLimitsBothWays()
	{
		States(-1);
		crane.extendPart1.transform.localPosition = new Vector3(0, 0, 0);
		Engine.Play(3);
		// Each range allows one step past the limit: 0.4 for the body, 0.3 for the boom.
		Assert.InRange(Signed(crane.body.localEulerAngles.y), -2.41f, -1.99f);
		Assert.InRange(Signed(crane.lBow.localEulerAngles.z), -3.31f, -2.99f);
		Assert.InRange(crane.extendPart1.transform.localPosition.x, -0.101f, -0.0808f);
		Assert.InRange(crane.rope.transform.localScale.y, 0.01652f, 0.01663f);
		States(1);
		Engine.Play(4);
		Assert.InRange(Signed(crane.body.localEulerAngles.y), 2.99f, 3.41f);
		Assert.InRange(Signed(crane.lBow.localEulerAngles.z), 2.99f, 3.31f);
		Assert.InRange(crane.extendPart1.transform.localPosition.x, 0, 0.021f);
		Assert.InRange(crane.rope.transform.localScale.y, 0.0055f, 0.00562f);
	}

	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 1)]
	public void IdleOrStoppedCraneStaysStill(bool stop, int state)
	{
		crane.stop = stop;
		States(state);
		crane.audioSource.enabled = true;
		Engine.Play(0.1f);
		Assert.Equal(0, crane.body.localEulerAngles.y);
		Assert.Equal(0, crane.lBow.localEulerAngles.z);
		Assert.Equal(-0.08f, crane.extendPart1.transform.localPosition.x, 5);
		Assert.Equal(1, crane.rope.transform.localScale.y);
		// When not stopped, an idle crane is expected to turn the sound off and keep the hook at
		// the follow point; a stopped one leaves both alone.
		Assert.Equal(stop, crane.audioSource.enabled);
		Assert.Equal(!stop, Vector3.Distance(new Vector3(1, 2, 3), crane.hook.transform.position) < 0.01f);
	}

	[Fact]
	public void DestroyerEndsTheGame()
	{
		// Expected at once, with no frame played.
		Touch(crane, "OnTriggerEnter", "Destroyer");
		Assert.True(game.gameOverScreen.activeSelf);
	}
}
