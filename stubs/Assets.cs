/*
 * Stand-ins for the car and camera assets: no driving or camera physics. The host sets a car's
 * speed, and the fields hold what the scripts hand them.
 */
using UnityEngine;

/// <summary>Stand-in for the vehicle-physics asset's car controller.</summary>
public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool canControl = true;
	public float speed;
}

/// <summary>Stand-in for the vehicle-physics asset's camera.</summary>
public class RCC_Camera : MonoBehaviour
{
	public Transform playerCar;
}

namespace com.ootii.Cameras
{
	/// <summary>Stand-in for the camera rig's controller.</summary>
	public class CameraController : MonoBehaviour
	{
		public Transform Anchor;
	}
}

namespace UnityStandardAssets.Cameras
{
	/// <summary>Stand-in for the free-look camera rig.</summary>
	public class FreeLookCam : MonoBehaviour
	{
		public Transform Target { get; private set; }
		public void SetTarget(Transform newTransform) => Target = newTransform;
	}
}
