/*
 * Operates the mobile tower crane from four direction states, each 1, -1 or anything else for
 * idle, which other code sets. Unless stop is set, FixedUpdate moves the hook onto followPoint and
 * turns the body about Y. It also raises or lowers the boom about Z, slides the two extension
 * parts and scales the rope, each within fixed limits. The motor sound plays while any state is 1
 * or -1. Touching a "Destroyer" trigger ends the game.
 */
using UnityEngine;
/// <summary>
/// Attach this script with Mobile tower crane
/// </summary>
public class MobileTowerCrane : MonoBehaviour
{
	[Header("Basic Mobile Tower Crane Controlls")]
	public Transform body;
	public Transform lBow;
	public float minBody;
	public float maxBody;
	public float minLBow;
	public float maxLBow;
	/// <summary>
	/// Direction states: 1 and -1 move one way or the other, and any other value leaves that part
	/// still.
	/// </summary>
	public int StateBody;
	public int StateLBow;
	public int StateExtexShrink; //for extend and shrink
	public int DownUpStat;
	public AudioSource audioSource;
	public GameObject operatingControls;
	public GameObject extendPart1;
	public GameObject extendPart2;
	public GameObject rope;
	public GameObject hook;
	public Transform followPoint;
	public bool stop;
	[Header("Basic Mobile Tower Crane Controlls")]
	float angle;
	/// <summary>
	/// Rope's Y scale, starting at its lower limit 0.005611429 and kept at most 0.01652665.
	/// </summary>
	float yAxis = 0.005611429f;
	// Use this for initialization
	void Start()
	{
		operatingControls.SetActive(true);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Destroyer")
		{
			FindObjectOfType<GameManager>().GameOver();
		}
	}

	void FixedUpdate()
	{
		if (!stop)
		{
			hook.transform.position = followPoint.transform.position;
			hook.transform.rotation = followPoint.transform.rotation;
			rope.transform.rotation = new Quaternion(0, rope.transform.rotation.y, 0, rope.transform.rotation.w);
			if (StateBody == 1 || StateBody == -1 || StateLBow == 1 || StateLBow == -1 || StateExtexShrink == 1 || StateExtexShrink == -1 || DownUpStat == 1 || DownUpStat == -1)
			{
				audioSource.enabled = true;
			}
			else
			{
				audioSource.enabled = false;
			}
			switch (StateBody)
			{
				case (1):
					// rotate right
					angle = body.transform.localEulerAngles.y;
					// restrict to (-180,180] range
					angle = angle > 180 ? angle - 360 : angle;
					// Rotation steps 0.4 degrees per physics step, not scaled by time. Example: a
					// local Y of 350 becomes -10 after wrapping, so a minBody of -30 still allows
					// two more left steps of 0.4.
					if (angle < maxBody)
						body.localEulerAngles += new Vector3(0.0f, 0.4f, 0.0f);
					break;
				case (-1):
					// rotate left
					angle = body.transform.localEulerAngles.y;
					// restrict to (-180,180] range
					angle = angle > 180 ? angle - 360 : angle;
					if (angle > minBody)
						body.localEulerAngles -= new Vector3(0.0f, 0.4f, 0.0f);
					break;
			}

			switch (StateLBow)
			{
				case (1):
					// UP
					angle = lBow.transform.localEulerAngles.z;
					// Same wrap as the body. The boom moves 0.3 degrees per physics step between
					// minLBow and maxLBow.
					angle = angle > 180 ? angle - 360 : angle;
					if (angle < maxLBow)
						lBow.localEulerAngles += new Vector3(0.0f, 0.0f, 0.3f);
					break;
				case (-1):
					// Down
					angle = lBow.transform.localEulerAngles.z;
					angle = angle > 180 ? angle - 360 : angle;
					if (angle > minLBow)
						lBow.localEulerAngles -= new Vector3(0.0f, 0.0f, 0.3f);
					break;
			}

			switch (StateExtexShrink)
			{
				case (1):
					// extend
					if (extendPart1.transform.localPosition.x < 0)
					{
						// Both parts move 1 unit per second. Extend and shrink limits are read
						// only from extendPart1's local X, which runs from 0 down to -0.08088288.
						extendPart1.transform.Translate(Vector3.back * Time.deltaTime);
						extendPart2.transform.Translate(Vector3.back * Time.deltaTime);
					}
					break;
				case (-1):
					// Shrink
					if (extendPart1.transform.localPosition.x > -0.08088288f)
					{
						extendPart2.transform.Translate(Vector3.forward * Time.deltaTime);
						extendPart1.transform.Translate(Vector3.forward * Time.deltaTime);
					}
					break;
			}

			if (DownUpStat == 1)
			{
				//up
				if (yAxis > 0.005611429f){
				// Each step changes the rope scale by 0.0001. Going from the top limit to the
				// bottom limit takes about 110 physics steps.
				yAxis = yAxis - 0.0001f;
				float s = Mathf.Abs(0 - yAxis);
				rope.transform.localScale = new Vector3(rope.transform.localScale.x, s, rope.transform.localScale.z);
				}
			}

			if (DownUpStat == -1)
			{
				//down
				if (yAxis < 0.01652665f){
				yAxis = yAxis + 0.0001f;
				float s = Mathf.Abs(0 - yAxis);
				rope.transform.localScale = new Vector3(rope.transform.localScale.x, s, rope.transform.localScale.z);
				}
			}

		}
	}
}
