using System;
using System.Reflection;
using com.ootii.Cameras;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene at level 1, with a game manager, a mission of 4 tasks that
/// offers the skip at 50% and a camera rig.
/// </summary>
public abstract class SceneTest
{
	protected readonly GameManager game;
	protected readonly MissionAI mission;
	protected readonly CameraController cameraRig;

	protected SceneTest()
	{
		Engine.Reset();
		Preferences.Instance.Level = 1;
		game = Make<GameManager>();
		mission = Make<MissionAI>();
		mission.taskToDo = 4;
		mission.completePercentage = 50;
		cameraRig = Make<CameraController>();
	}

	/// <summary>
	/// A script on its own object, each empty reference filled as the scene would: a hidden object,
	/// a transform or a component, each on a new object of the field's name.
	/// </summary>
	protected static T Make<T>(params Type[] components) where T : MonoBehaviour
	{
		T script = new GameObject(typeof(T).Name, components).AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			if (field.GetValue(script) != null)
				continue;
			GameObject part = new GameObject(field.Name);
			if (field.FieldType == typeof(GameObject))
			{
				part.SetActive(false);
				field.SetValue(script, part);
			}
			else if (field.FieldType == typeof(Transform))
				field.SetValue(script, part.transform);
			else if (field.FieldType.IsSubclassOf(typeof(Component)))
				field.SetValue(script, part.AddComponent(field.FieldType));
		}
		return script;
	}

	/// <summary>Delivers a physics event from a new object with a collider, as the host does.</summary>
	protected static GameObject Touch(MonoBehaviour script, string message, string name, string tag = "Untagged")
	{
		GameObject other = new GameObject(name, typeof(BoxCollider)) { tag = tag };
		script.gameObject.SendMessage(message, message == "OnCollisionEnter" ? new Collision(other) : other.GetComponent<BoxCollider>());
		return other;
	}

	protected static void Near(Vector3 expected, Vector3 actual) =>
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");

	protected static void Turned(Vector3 euler, Quaternion actual)
	{
		Quaternion expected = Quaternion.Euler(euler);
		float dot = expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w;
		Assert.True(Math.Abs(dot) > 0.9999f, $"turned {actual.eulerAngles}, not {euler}");
	}
}
