// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's
// scripts, the iTween replacement and the example call, with Unity's behaviour for them. There is
// no renderer and no physics engine; the host (the example) runs the frames with Engine.Frame and
// delivers input and contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool dead;

		public static implicit operator bool(Object o) => o != null && !o.dead;

		public static T Instantiate<T>(T original) where T : Object {
			var map = new Dictionary<Object, Object>();
			var root = original as GameObject ?? (original as Component).gameObject;
			var copy = Copy(root, null, map);
			copy.name += "(Clone)";
			// Serialized fields are copied; references into the cloned tree point at the clone's parts.
			foreach (var pair in map)
				for (var type = pair.Key.GetType(); type != typeof(Object) && type != typeof(Component); type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
							field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
			copy.SetActive(root.activeSelf);
			return (T)map[original];
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(original.name) { activeSelf = parent != null && original.activeSelf };
			copy.transform.Attach(parent);
			map[original] = copy;
			foreach (var component in original.components)
				map[component] = component is Transform ? copy.transform : copy.Add((Component)Activator.CreateInstance(component.GetType()));
			foreach (var child in original.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o)
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			// Only arrays of Object are copied and remapped; any other array or list stays shared
			// with the original. Unity's Instantiate serializes such fields and so copies them.
			if (value is Object[] array) {
				var copy = (Object[])array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy[i] = (Object)Remap(array[i], map);
				return copy;
			}
			return value;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) => Engine.doomed.Add(obj);

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.all.Add(this);
		}

		public static GameObject Find(string name) =>
			FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() => Add(new T());

		internal T Add<T>(T component) where T : Component {
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy)
				behaviour.Enable();
			return component;
		}

		/// <summary>
		/// Deactivating only clears the flag: no OnDisable is called, and coroutines end at their
		/// next step. Unity calls OnDisable and stops coroutines at once.
		/// </summary>
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
				Activate();
		}

		internal void Activate() {
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
				behaviour.Enable();
			foreach (var child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.Activate();
		}

		/// <summary>
		/// A message that no behaviour declares is silently ignored here; Unity by default logs an
		/// error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
				behaviour.Call(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Transform parent { get; private set; }
		internal List<Transform> children = new List<Transform>();

		/// <summary>
		/// Adds parent offsets only, ignoring the parents' scale and rotation, which Unity's world
		/// position includes.
		/// </summary>
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		// Keeps the world position, as Unity does.
		public void SetParent(Transform p) {
			var world = position;
			Attach(p);
			position = world;
		}

		internal void Attach(Transform p) {
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		/// <summary>
		/// A root gives 0 here, while in Unity root objects have their own order in the scene.
		/// </summary>
		public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal void Enable() {
			if (!awoken) {
				awoken = true;
				Call("Awake");
			}
			Call("OnEnable");
		}

		// A message found by name, public or private; what it throws is printed, as Unity logs it.
		internal void Call(string method, object value = null) {
			var m = GetType().GetMethod(method, Any);
			try {
				m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
		}

		public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);

		public void StartCoroutine(string methodName) =>
			Engine.Start(this, (IEnumerator)GetType().GetMethod(methodName, Any).Invoke(this, null), methodName);

		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);

		public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
	}

	// The engine's own frame loop, which the host drives.
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public string name;
			public float until;
			public int frame;
		}

		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

		// Unloads the scene: every object, coroutine and timer goes.
		public static void Reset() {
			all.Clear();
			doomed.Clear();
			routines.Clear();
			invokes.Clear();
			Time.time = 0;
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			foreach (var b in Live())
				if (!b.started) {
					b.started = true;
					b.Call("Start");
				}
			foreach (var b in Live())
				if (b.started)
					b.Call("Update");
			foreach (var r in routines.ToArray())
				if (r.frame < Time.frameCount && Time.time >= r.until)
					Step(r);
			foreach (var i in invokes.ToArray())
				if (Time.time >= i.time) {
					invokes.Remove(i);
					if (i.owner)
						i.owner.Call(i.method);
				}
			// OnGUI runs once per frame here; Unity calls it once per GUI event, several times a
			// frame.
			foreach (var b in Live())
				if (b.started)
					b.Call("OnGUI");
			// Destruction calls neither OnDisable nor OnDestroy here, though Unity calls both.
			foreach (var o in doomed) {
				if (o is Component c)
					c.gameObject.components.Remove(c);
				else {
					((GameObject)o).transform.Attach(null);
					Kill((GameObject)o);
				}
				o.dead = true;
			}
			doomed.Clear();
		}

		static IEnumerable<MonoBehaviour> Live() =>
			all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());

		static void Kill(GameObject g) {
			g.dead = true;
			all.Remove(g);
			foreach (var c in g.components)
				c.dead = true;
			foreach (var child in g.transform.children)
				Kill(child.gameObject);
		}

		internal static void Start(MonoBehaviour owner, IEnumerator steps, string name) {
			var r = new Routine { owner = owner, steps = steps, name = name };
			routines.Add(r);
			Step(r);
		}

		// A coroutine stops with its object's deactivation or destruction.
		static void Step(Routine r) {
			bool alive;
			try {
				alive = r.owner && r.owner.gameObject.activeInHierarchy && r.steps.MoveNext();
			} catch (Exception e) {
				Console.WriteLine(e);
				alive = false;
			}
			if (!alive) {
				routines.Remove(r);
				return;
			}
			r.until = r.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			r.frame = Time.frameCount;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 right => new Vector2(1, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public RigidbodyType2D bodyType;
	}

	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class Camera : Component {
		public float aspect;
		public float orthographicSize = 5;

		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class Sprite : Object { }

	public static class Application {
		public static int targetFrameRate;
	}

	// Kept in memory.
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Resources {
		// The assets under a Resources folder, registered by the host that loads the scene.
		public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var asset) ? asset as T : null;
	}

	// The pointer and axes of the device; the host moves the pointer, and no key or stick is pressed.
	public static class Input {
		public static Vector3 mousePosition;

		public static float GetAxis(string axisName) => 0;
	}

	public class GUIStyle { }

	// The plain renderer: a label prints its text.
	public static class GUI {
		public static void Label(Rect position, string text, GUIStyle style) => Console.WriteLine(text);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class RangeAttribute : Attribute {
		public readonly float min, max;

		public RangeAttribute(float min, float max) {
			this.min = min;
			this.max = max;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		public Color color = new Color(1, 1, 1);
	}

	public class Image : Component {
		public Color color = new Color(1, 1, 1);
		public Sprite sprite;
	}

	public class Button : Component {
		public bool interactable = true;
	}

	public class Scrollbar : Component {
		[SerializeField]
		float current;

		public float value {
			get => current;
			set => current = Math.Clamp(value, 0, 1);
		}
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }

	public interface IBeginDragHandler {
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler {
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler {
		void OnEndDrag(PointerEventData eventData);
	}
}
