// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SocialPlatforms), not the engine itself:
// only the members that src/ and the example call. It keeps the objects of the scene, sends the messages by name,
// runs coroutines and Invoke in scaled time and loads scenes at the end of the frame. There is no renderer, physics
// or sound device: a sound, a URL, a scene load are printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps every scene object under Engine.roots with its Transform tree. Awake and OnEnable are
	/// sent when Load, SetActive or Instantiate activates an object, and Start and Update on each
	/// Frame. Coroutines and Invoke resume by scaled Time.time, and a pending LoadLevel is applied
	/// at the end of that frame, replacing every root not marked kept.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only a GameObject is destroyed, and at once; a component passed in is left untouched,
		/// whereas Unity removes components and defers destruction to the end of the frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject g)
				Engine.Kill(g);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			((o as Component)?.gameObject ?? (GameObject)o).kept = true;
		}

		public static GameObject Instantiate(GameObject original)
		{
			GameObject g = original.Copy(null);
			g.name = original.name + "(Clone)";
			if (g.activeSelf)
				Engine.Enable(g);
			return g;
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		}

		// As in Unity, a destroyed object, or a component of one, equals null.
		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed || o is Component c && c.gameObject.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		internal object Send(string message, params object[] args)
		{
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.roots.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy)
				Engine.Enable(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this, name = name };
			// A RectTransform takes the place of the Transform.
			if (c is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		/// <summary>
		/// Inactive children are searched too, unlike Unity's default, which skips inactive
		/// objects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class => Tree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

		public void SendMessage(string message)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				b.Send(message);
		}

		public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

		internal GameObject Copy(Transform parent)
		{
			GameObject g = new GameObject(name) { active = active };
			g.components.Clear();
			foreach (Component c in components)
			{
				Component k = (Component)c.MemberwiseCopy();
				k.gameObject = g;
				g.components.Add(k);
				if (k is Transform t)
				{
					g.transform = t;
					t.parent = null;
					t.children = new List<Transform>();
				}
			}
			if (parent != null)
				g.transform.Attach(parent);
			foreach (Transform child in transform.children)
				child.gameObject.Copy(g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		internal object MemberwiseCopy() => MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && !gameObject.destroyed && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(string methodName)
		{
			Engine.Run(this, methodName, (IEnumerator)Send(methodName));
		}

		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);

		public void Invoke(string methodName, float time) => Engine.Run(this, null, Later(methodName, time));

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Send(methodName);
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			// Only parent offsets are added; Unity also applies the parents' rotation and scale.
			set => localPosition = parent == null ? value : value - parent.position;
		}

		// Keeps the world position, as Unity's SetParent does.
		public void SetParent(Transform p)
		{
			Vector3 world = position;
			Attach(p);
			position = world;
		}

		internal void Attach(Transform p)
		{
			if (parent == null)
				Engine.roots.Remove(gameObject);
			else
				parent.children.Remove(this);
			parent = p;
			p.children.Add(this);
		}

		public void SetAsLastSibling()
		{
			parent.children.Remove(this);
			parent.children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// This is simply localPosition, unlike Unity, where it is measured from the anchors.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = value; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		// The int form excludes max; with min above max it gives a number in (max, min].
		public static int Range(int min, int max) => min <= max ? (min == max ? min : random.Next(min, max)) : random.Next(max + 1, min + 1);
		public static float Range(float min, float max) => min + (max - min) * value;
		public static float value => random.Next(16777217) / 16777216f;
	}

	public static class Time
	{
		public static float timeScale = 1, time;
		// Real seconds of one frame of the example's loop.
		public static float unscaledDeltaTime = 0.02f;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static Vector3 mousePosition;
		// The key typed this frame, set by the player.
		public static KeyCode keyDown;
		public static bool GetKeyDown(KeyCode key) => key == keyDown;
	}

	public static class Screen
	{
		public static int sleepTimeout, width = 1280, height = 720;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Environment.CurrentDirectory, "save");
		public static int loadedLevel;

		public static void LoadLevel(int index) => Engine.pending = index;

		public static void LoadLevel(string name)
		{
			int index = Array.IndexOf(Engine.scenes, name);
			if (index < 0)
				Console.WriteLine("error: scene " + name + " is not in the build");
			else
				LoadLevel(index);
		}

		public static void OpenURL(string url) => Console.WriteLine("url: " + url);
		public static void Quit() => Engine.quit = true;
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public bool playOnAwake;

		void Awake()
		{
			if (playOnAwake)
				Play();
		}

		public void Play() => PlayOneShot(clip);

		public void PlayOneShot(AudioClip sound)
		{
			if (enabled && sound != null && AudioListener.volume > 0)
				Console.WriteLine("sound: " + sound.name);
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
		public void SetInteger(string name, int value) => parameters[name] = value;
		public int GetInteger(string name) => parameters.GetValueOrDefault(name);
		public void SetTrigger(string name) => parameters[name] = 1;
		/// <summary>
		/// Integers, bools and triggers share one table here, whereas Unity keeps typed parameters
		/// apart.
		/// </summary>
		public bool GetBool(string name) => GetInteger(name) != 0;
		public void ResetTrigger(string name) => parameters.Remove(name);
	}

	public struct AnimatorStateInfo { }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			T o = new T();
			o.Send("Awake");
			return o;
		}
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	// No physics: the force is not applied.
	public class Rigidbody2D : Component
	{
		public void AddForce(Vector2 force) { }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Camera : Component
	{
		public float orthographicSize = 5;
		/// <summary>
		/// This gives the first active Camera component; Unity picks the camera tagged MainCamera.
		/// </summary>
		public static Camera main => (Camera)FindObjectOfType(typeof(Camera));
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera camera, Vector3 point)
		{
			float pixels = Screen.height / (2 * camera.orthographicSize);
			Vector3 p = point - camera.transform.position;
			return new Vector2(Screen.width / 2 + p.x * pixels, Screen.height / 2 + p.y * pixels);
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }

	// The player loop's side of the stand-in, driven by the example: the scene, the frames and the coroutines.
	public static class Engine
	{
		public static string[] scenes;
		public static bool quit;
		public static readonly List<GameObject> roots = new List<GameObject>();
		static Action<int> build;
		internal static int? pending;
		internal static readonly List<Routine> routines = new List<Routine>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float at;
		}

		public static List<GameObject> All() => roots.SelectMany(g => g.Tree()).ToList();

		// Clears what an earlier run left, then loads the first scene of the build list.
		public static void Start(string[] buildList, Action<int> buildScene)
		{
			foreach (GameObject g in roots.ToList())
				Kill(g);
			routines.Clear();
			(scenes, build, pending, quit) = (buildList, buildScene, null, false);
			(Time.timeScale, Time.time, AudioListener.volume, Input.keyDown) = (1, 0, 1, KeyCode.None);
			Load(0);
		}

		// Runs one frame; says whether it loaded a scene.
		public static bool Frame()
		{
			foreach (MonoBehaviour b in Live())
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					b.Send("Start");
				}
			foreach (MonoBehaviour b in Live())
				if (b.isActiveAndEnabled)
					b.Send("Update");
			Time.time += Time.unscaledDeltaTime * Time.timeScale;
			foreach (Routine r in routines.ToList())
			{
				if (!routines.Contains(r))
					continue;
				if (!r.owner.isActiveAndEnabled)
					routines.Remove(r);
				else if (Time.time >= r.at && !Step(r))
					routines.Remove(r);
			}
			Input.keyDown = KeyCode.None;
			if (pending is int level)
			{
				pending = null;
				foreach (GameObject g in roots.ToList())
					if (!g.kept)
						Kill(g);
				Load(level);
				foreach (MonoBehaviour b in Live())
					b.Send("OnLevelWasLoaded", level);
				return true;
			}
			return false;
		}

		static void Load(int level)
		{
			int old = roots.Count;
			Application.loadedLevel = level;
			Console.WriteLine("scene: " + scenes[level]);
			build(level);
			foreach (GameObject g in roots.Skip(old).ToList())
				if (g.activeSelf)
					Enable(g);
		}

		static List<MonoBehaviour> Live() => All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		internal static void Enable(GameObject g)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.awoken && !g.destroyed)
				{
					b.awoken = true;
					b.Send("Awake");
				}
				if (b.enabled && !g.destroyed)
					b.Send("OnEnable");
			}
			foreach (Transform c in g.transform.children.ToList())
				if (c.gameObject.activeSelf)
					Enable(c.gameObject);
		}

		internal static void Kill(GameObject g)
		{
			foreach (GameObject o in g.Tree())
				o.destroyed = true;
			if (g.transform.parent == null)
				roots.Remove(g);
			else
				g.transform.parent.children.Remove(g.transform);
		}

		internal static void Run(MonoBehaviour owner, string name, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, name = name, body = body };
			if (Step(r))
				routines.Add(r);
		}

		static bool Step(Routine r)
		{
			if (!r.body.MoveNext())
				return false;
			r.at = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; }
	public class Image : Component { public Sprite sprite; }
	public class Slider : Component { public float value; }

	public class Button : Component
	{
		public bool interactable = true;
		public Image image => GetComponent<Image>();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}
