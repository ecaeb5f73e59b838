/*
 * Reacts by level: in level 3 a collision with "Destroyer" removes this object, and in level 2
 * entering the "Final" trigger counts one progress task.
 */
using UnityEngine;
/// <summary>
/// Attach this script with Dumper car
/// </summary>
public class PickObjects : MonoBehaviour
{
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.name == "Destroyer")
		{
			if (Preferences.Instance.Level == 3)
			{
				Destroy(this.gameObject);
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Final")
		{
			if (Preferences.Instance.Level == 2)
			{
				FindObjectOfType<ProgressBar>().Progress(100);
			}
		}
	}
}
