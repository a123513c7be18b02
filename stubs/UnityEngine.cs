// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only the members that the game's scripts
// call, run in Unity's order by Host, the stand-in's own host driver (not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static float time;
		static List<(MonoBehaviour owner, IEnumerator routine, float due)> waiting = new();
		static HashSet<(SphereCollider, SphereCollider)> touching = new();

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			Each("Start");
			var colliders = Alive<SphereCollider>();
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			// Every pair of overlapping sphere colliders triggers, and each ordered pair sends
			// OnTriggerEnter to its first object, so both objects hear it; Unity also needs a
			// Rigidbody and a collider marked as a trigger.
			foreach (var a in colliders)
				foreach (var b in colliders)
					if (a != b && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius && now.Add((a, b)) && !touching.Contains((a, b)))
						Call(a.gameObject, "OnTriggerEnter", b);
			touching = now;
			Each("Update");
			var due = waiting.Where(w => w.due <= time).ToList();
			waiting.RemoveAll(w => w.due <= time);
			foreach (var w in due)
				if (w.owner.gameObject.alive)
					Step(w.owner, w.routine);
			Each("LateUpdate");
			GameObject.scene.RemoveAll(g => g.destroyed);
		}

		public static void Clear()
		{
			GameObject.scene.Clear();
			PlayerPrefs.ints.Clear();
			waiting.Clear();
			touching.Clear();
		}

		internal static List<T> Alive<T>() => GameObject.scene.Where(g => g.alive).SelectMany(g => g.components).OfType<T>().ToList();

		static void Each(string method)
		{
			foreach (var b in Alive<MonoBehaviour>())
				if (b.gameObject.alive && b.started == (method != "Start"))
				{
					b.started = true;
					Call(b, method);
				}
		}

		internal static void Awake(GameObject g)
		{
			foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => g.alive && !b.awoken).ToList())
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				waiting.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		internal static bool Call(GameObject g, string method, params object[] args)
		{
			bool received = false;
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
				received |= Call(b, method, args);
			return received;
		}

		internal static bool Call(MonoBehaviour b, string method, params object[] args)
		{
			var m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == method
				&& m.GetParameters().Length == args.Length && (args.Length == 0 || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])));
			m?.Invoke(b, args);
			return m != null;
		}
	}

	public class Object
	{
		public string name;

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			// The clone is always active and its components are shallow copies, unlike Unity,
			// where a clone of an inactive original is itself inactive and references inside the
			// original are remapped to the clone.
			var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
			clone.transform.position = position;
			foreach (var c in original.components.Skip(1))
			{
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				copy.awoken = copy.started = false;
				clone.Add(copy);
			}
			return clone;
		}

		public static void Destroy(GameObject obj) => obj.destroyed = true;
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new();
		internal List<Component> components = new();
		internal bool destroyed;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf => active;
		internal bool alive => active && !destroyed;

		public void SetActive(bool value)
		{
			active = value;
			Host.Awake(this);
		}

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T { gameObject = this });

		internal Component Add(Component c)
		{
			components.Add(c);
			Host.Awake(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Any tag string is accepted and a tag with no match gives null, unlike Unity, which
		/// throws for a tag not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.alive && g.tag == tag);

		public void SendMessage(string methodName, params object[] value)
		{
			if (!Host.Call(this, methodName, value))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public bool CompareTag(string tag) => gameObject.tag == tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, params object[] value) => gameObject.SendMessage(methodName, value);
	}

	public class MonoBehaviour : Component
	{
		public void Invoke(string methodName, float time) => StartCoroutine(After(time, methodName));

		IEnumerator After(float time, string methodName)
		{
			yield return new WaitForSeconds(time);
			Host.Call(this, methodName);
		}

		public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Transform : Component
	{
		public Vector3 position;
		// No rotation is kept: nothing in the game reads it.
		public void LookAt(Transform target) { }
		public void LookAt(Vector3 worldPosition) { }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) => Dot(a - b, a - b) < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt(Dot(a - b, a - b));

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance(current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Random
	{
		static System.Random random = new();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed at 1280 by 800, whereas Unity reports the real screen or window size.
		/// </summary>
		public static int width = 1280, height = 800;
		public static bool lockCursor;
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new();
		/// <summary>
		/// Values live only in memory and are wiped by Host.Clear, whereas Unity keeps them on disk
		/// between runs.
		/// </summary>
		public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Animator : Component
	{
		Dictionary<string, object> parameters = new();
		string state = "";
		public float speed = 1;
		public RuntimeAnimatorController runtimeAnimatorController = new();
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		/// <summary>
		/// The layer index is ignored and the state is only the last name given to Play, whereas
		/// Unity moves between states through the controller's transitions.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
		public void Play(string stateName) => state = stateName;
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) => state == name;
	}

	public class RuntimeAnimatorController
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public class AnimationClip : Object { }

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = 2;
			Vector3 d = end - start;
			foreach (var c in Host.Alive<SphereCollider>())
			{
				Vector3 f = start - c.transform.position;
				float a = Vector3.Dot(d, d), b = Vector3.Dot(f, d), k = Vector3.Dot(f, f) - c.radius * c.radius;
				float t = (-b - (float)Math.Sqrt(b * b - a * k)) / a;
				if (k > 0 && t >= 0 && t <= 1 && t < nearest)
				{
					nearest = t;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public void Play() => PlayOneShot(clip);
		/// <summary>
		/// Writes the object and clip names to the log instead of playing audio.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => Debug.Log(gameObject.name + " plays " + clip.name);
	}

	public class AudioClip : Object { }

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	/// <summary>
	/// These attributes discard their arguments and have no effect.
	/// </summary>
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class HideInInspector : Attribute { }
	public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
	public class Texture2D { }
	public class GUIStyle { }
	public struct Rect { }
}

namespace UnityEngine.UI
{
	public class Slider : Component
	{
		public float value;
	}

	public class Text : Component
	{
		public string text;
	}
}
