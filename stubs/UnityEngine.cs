/*
 * Stand-in for the Unity engine: the members that the scripts, the own classes and the example
 * use, with a scene of GameObjects and Transforms, messages called by name, Invoke, coroutines and
 * a frame loop. Engine is the host's part and not Unity's: it plays the scene in frames of 0.02 s.
 * There is no physics engine and no renderer: the host delivers physics events with SendMessage.
 * A parent's scale does not carry to its children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance(current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Unity's order: about Z, then X, then Y.
		public static Quaternion Euler(Vector3 euler) => Axis(Vector3.up, euler.y) * Axis(Vector3.right, euler.x) * Axis(Vector3.forward, euler.z);

		static Quaternion Axis(Vector3 axis, float degrees)
		{
			float half = degrees * MathF.PI / 360, sin = MathF.Sin(half);
			return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, MathF.Cos(half));
		}

		/// <summary>Angles in [0, 360), read back in the order that Euler builds them.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				float sinX = Math.Clamp(2 * (w * x - y * z), -1, 1);
				return new Vector3(Degrees(MathF.Asin(sinX)), Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
					Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
			set => this = Euler(value);
		}

		static float Degrees(float radians) => (radians * 180 / MathF.PI % 360 + 360) % 360;
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 s here, while Unity's deltaTime is each frame's measured length.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time { get; internal set; }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		public static implicit operator bool(Object exists) => exists != null && !exists.destroyed;

		/// <summary>
		/// With no delay the object is gone at once, unlike Unity, which destroys at the end of the
		/// current frame, so a destroyed object here already tests false in the same call.
		/// </summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (t > 0)
			{
				Engine.destroys.Add((obj, Time.time + t));
				return;
			}
			obj.destroyed = true;
			if (obj is Component component)
				component.gameObject.components.Remove(component);
			if (obj is GameObject gameObject)
			{
				foreach (Transform child in gameObject.transform.children.ToArray())
					Destroy(child.gameObject);
				gameObject.transform.parent = null;
				gameObject.components.ForEach(c => c.destroyed = true);
				Engine.objects.Remove(gameObject);
			}
		}

		/// <summary>
		/// The clone is an empty object with the original's name and tag and no components or
		/// children, unlike Unity, which copies the whole object.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static T FindObjectOfType<T>() where T : Object =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public bool isStatic;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			AddComponent<Transform>();
			foreach (Type type in components)
				AddComponent(type);
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		/// <summary>
		/// A message that no script has a method for does nothing here, while Unity's default
		/// options log an error for a missing receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
				script.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 eulerAngles => rotation.eulerAngles;
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Translate(Vector3 translation) => position = position + rotation * translation;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Matches only a direct child's exact name, while Unity's Find also follows paths with
		/// slashes.
		/// </summary>
		public Transform Find(string n) => children.Find(c => c.gameObject.name == n);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) => Console.WriteLine(message);
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
		public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.method == methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine);

		internal void Call(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	/// <summary>
	/// Runs to its first yield at once, then resumes after each WaitForSeconds, frame or nested
	/// routine; it stops when its object is switched off or destroyed.
	/// </summary>
	public class Coroutine
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		float wake;
		Coroutine inner;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			Engine.routines.Add(this);
			Step();
		}

		internal void Step()
		{
			if (!owner || !owner.gameObject.activeInHierarchy)
				Engine.routines.Remove(this);
			else if (Engine.Due(wake) && !Engine.routines.Contains(inner))
			{
				if (!routine.MoveNext())
				{
					Engine.routines.Remove(this);
					return;
				}
				wake = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
				inner = routine.Current is IEnumerator nested ? new Coroutine(owner, nested) : null;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}

	public class Rigidbody : Component
	{
		public float drag;
	}

	public class Renderer : Component
	{
		Material own;
		public Material material => own ??= new Material();
	}

	public class Material
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
		public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
	}

	public class AudioSource : Behaviour
	{
	}

	/// <summary>
	/// The host's loop, not Unity's: each frame of 0.02 s calls Start once on scripts that have
	/// become active, then FixedUpdate and Update, then due Invoke calls, coroutines and destroys.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
		static int frame;

		internal static bool Due(float at) => Time.time >= at - 0.001f;

		public static void Play(float seconds)
		{
			for (int n = (int)MathF.Round(seconds / Time.deltaTime); n > 0; n--)
			{
				Time.time = ++frame * Time.deltaTime;
				MonoBehaviour[] scripts = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
				foreach (MonoBehaviour script in scripts)
					if (!script.started && Live(script))
					{
						script.started = true;
						script.Call("Start");
					}
				foreach (string message in new[] { "FixedUpdate", "Update" })
					foreach (MonoBehaviour script in scripts)
						if (script.started && Live(script))
							script.Call(message);
				foreach (var invoke in invokes.FindAll(i => Due(i.at)))
				{
					invokes.Remove(invoke);
					if (invoke.owner)
						invoke.owner.Call(invoke.method);
				}
				foreach (Coroutine routine in routines.ToArray())
					routine.Step();
				foreach (var destroy in destroys.FindAll(d => Due(d.at)))
				{
					destroys.Remove(destroy);
					Object.Destroy(destroy.target);
				}
			}
		}

		static bool Live(MonoBehaviour script) => script && script.enabled && script.gameObject.activeInHierarchy;

		/// <summary>Empties the scene and sets the clock back to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject gameObject in objects.ToArray())
				Object.Destroy(gameObject);
			invokes.Clear();
			routines.Clear();
			destroys.Clear();
			frame = 0;
			Time.time = 0;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}
}
