/*
 * Walks the object along its waypoints at speed units a second, going on to the next on reaching
 * one and staying at the last. A speed of 0 halts it.
 */
using UnityEngine;
/// <summary>
/// Attach this script with Character
/// </summary>
public class FollowWayPoints : MonoBehaviour
{
	public Transform[] wayPoints;
	public int currentWayPointID;
	public float speed = 10;

	void Update()
	{
		Transform target = wayPoints[currentWayPointID];
		transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, target.position) < 0.01f && currentWayPointID < wayPoints.Length - 1)
		{
			currentWayPointID++;
		}
	}
}
