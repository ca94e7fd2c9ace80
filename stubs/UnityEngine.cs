// Stand-in for the Unity engine, the host that loads these scripts: only the members they call, and the host's part
// (Engine: a new scene, the frame clock, messages by name) that the example and the tests play. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		public static Object Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var go = new GameObject(original.name) { tag = original.tag };
			// Only this object's components are copied, member by member, so reference fields
			// still point at the original's objects and children are not copied; Unity clones the
			// whole hierarchy and remaps references inside it.
			foreach (var c in original.components.Skip(1)) go.Add(c.Clone());
			go.transform.position = position;
			go.transform.rotation = rotation;
			go.SetActive(original.activeSelf);
			return go;
		}
	}
	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string tag) => gameObject.tag == tag;
		internal Component Clone() => (Component)MemberwiseClone();
	}
	public class Behaviour : Component { public bool enabled = true; internal bool started; }
	public class MonoBehaviour : Behaviour
	{
		public void InvokeRepeating(string method, float time, float repeatRate) => Engine.Schedule(time, repeatRate, this, method, () => Engine.Call(this, method));
		public void CancelInvoke(string method) => Engine.due.RemoveAll(d => d.owner == this && d.method == method);
	}
	public class GameObject : Object
	{
		internal List<Component> components = new();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)components[0];
		public GameObject(string name) { this.name = name; Add(new Transform()); Engine.objects.Add(this); }
		public void SetActive(bool value)
		{
			if (value == activeSelf) return;
			activeSelf = value;
			// OnEnable and OnDisable go to every component, even disabled ones; Unity sends them
			// only to enabled behaviours.
			SendMessage(value ? "OnEnable" : "OnDisable");
		}
		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
		/// <summary>
		/// Awake runs at once even on an inactive object; Unity runs it when the object first
		/// becomes active.
		/// </summary>
		internal Component Add(Component c) { c.gameObject = this; components.Add(c); Engine.Call(c, "Awake"); return c; }
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SendMessage(string method, params object[] args) { foreach (var c in components.ToList()) Engine.Call(c, method, args); }
		/// <summary>
		/// Matches the name only; Unity also accepts a path of parent and child names separated by
		/// a slash.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}
	public class Transform : Component
	{
		public Vector3 position, localPosition, eulerAngles, localScale = Vector3.one;
		Transform mParent;
		List<Transform> children = new();
		/// <summary>
		/// Setting a parent neither moves nor rotates the child, because position here is a plain
		/// field; in Unity a child follows its parent.
		/// </summary>
		public Transform parent { get => mParent; set { mParent?.children.Remove(this); mParent = value; value?.children.Add(this); } }
		public Quaternion rotation { get => Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); set => eulerAngles = value.eulerAngles; }
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public Vector3 forward { get { float x = eulerAngles.x * MathF.PI / 180, y = eulerAngles.y * MathF.PI / 180; return new(MathF.Sin(y) * MathF.Cos(x), -MathF.Sin(x), MathF.Cos(y) * MathF.Cos(x)); } }
	}
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static readonly Vector3 zero = default, one = new(1, 1, 1), left = new(-1, 0, 0), down = new(0, -1, 0);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	}
	public record struct Vector2(float x, float y);
	// Holds the rotation as Euler angles: no quaternion math is needed here.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => default;
		public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new(x, y, z) };
	}
	public static class Mathf { public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max); }
	public static class Random { static System.Random random = new(); public static int Range(int min, int max) => random.Next(min, max); }
	public record struct Color(float r, float g, float b, float a)
	{
		public static Color red => new(1, 0, 0, 1);
		public static Color white => new(1, 1, 1, 1);
	}
	public enum CameraClearFlags { Skybox = 1, Color = 2 }
	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float fieldOfView = 60;
		public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		// The scripts ask for the view's center only: the ray along the camera's forward.
		public Ray ViewportPointToRay(Vector3 point) => new(transform.position, transform.forward);
	}
	public record struct Ray(Vector3 origin, Vector3 direction);
	public struct RaycastHit { public Collider collider; }
	public class Collider : Component { public float radius = 0.5f; }
	public static class Physics
	{
		/// <summary>
		/// Every collider is treated as a sphere of radius around its position, and one the ray
		/// starts inside is skipped; Unity uses each collider's own shape.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			foreach (var c in Engine.Live<Collider>())
			{
				Vector3 v = c.transform.position - ray.origin;
				float along = Vector3.Dot(v, ray.direction), miss = Vector3.Dot(v, v) - along * along, r2 = c.radius * c.radius;
				if (Vector3.Dot(v, v) <= r2 || along < 0 || miss > r2) continue;
				float distance = along - MathF.Sqrt(r2 - miss);
				if (distance <= maxDistance) { maxDistance = distance; hit.collider = c; }
			}
			return hit.collider != null;
		}
	}
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this process; Unity saves them to disk.
		/// </summary>
		static Dictionary<string, object> values = new();
		static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) ? (T)v : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static void SetInt(string key, int value) => values[key] = value;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static void SetFloat(string key, float value) => values[key] = value;
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) => Engine.level = name;
	}
	public static class Time { public static float time => Engine.time; }
	public static class Input
	{
		public static Dictionary<string, float> axes = new();
		public static HashSet<string> buttonsDown = new();
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
		public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
	}
	public class Animator : Behaviour { public string state; public void Play(string stateName) => state = stateName; }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public static class Engine
	{
		internal class Due { public float time, rate; public MonoBehaviour owner; public string method; public Action action; }
		internal static List<GameObject> objects = new();
		internal static List<Due> due = new();
		internal static string level;
		public const float frame = 0.1f;
		public static float time { get; private set; }
		public static void NewScene(string name) { objects.Clear(); due.Clear(); Input.axes.Clear(); Application.loadedLevelName = name; }
		internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		internal static void Schedule(float delay, float rate, MonoBehaviour owner, string method, Action action) => due.Add(new Due { time = time + delay, rate = rate, owner = owner, method = method, action = action });
		public static void Run(float seconds)
		{
			for (float end = time + seconds - frame / 2; time < end;)
			{
				time += frame;
				var behaviours = Live<MonoBehaviour>().Where(b => b.enabled).ToList();
				foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
				foreach (var b in behaviours) Call(b, "Update");
				foreach (var d in due.Where(d => d.time <= time + frame / 2).OrderBy(d => d.time).ToList())
				{
					if (d.rate > 0) d.time += d.rate; else due.Remove(d);
					d.action();
				}
				Input.buttonsDown.Clear();
				if (level != null) { NewScene(level); level = null; }
			}
		}
		public static void Broadcast(string method, params object[] args) { foreach (var b in Live<MonoBehaviour>()) Call(b, method, args); }
		// missing arguments take their defaults, else `extra`
		public static void Call(object target, string method, object[] args = null, object extra = null)
		{
			var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			args ??= new object[0];
			m?.Invoke(target, m.GetParameters().Select((p, i) => i < args.Length ? args[i] : p.HasDefaultValue ? p.DefaultValue : extra).ToArray());
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}
