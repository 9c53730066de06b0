// Stand-in for the Unity engine, which is not rebuilt: only the members that src/ and example/ call,
// and a plain player loop of 30 frames a second over scenes that the example builds in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<(MonoBehaviour owner, IEnumerator routine, float until)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
		static (string name, Action build)[] scenes;
		internal static string keyDown;

		// Starts the game as the device does: nothing is left of an earlier run.
		public static void Start(params (string name, Action build)[] buildOrder)
		{
			foreach (var g in objects.ToList())
				Object.Destroy(g);
			AdScreen.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			scenes = buildOrder;
			Load(0);
		}

		internal static void Load(int index)
		{
			foreach (var g in objects.Where(g => !g.kept).ToList())
				Object.Destroy(g);
			coroutines.RemoveAll(c => !objects.Contains(c.owner.gameObject));
			scenes[index].build();
			Application.loadedLevelName = scenes[index].name;
			SceneManager.Loaded(new Scene { name = scenes[index].name });
			foreach (var c in Active())
				c.Send("OnLevelWasLoaded", index);
		}

		public static void Frame(string key = null)
		{
			keyDown = key;
			Time.time += Time.timeScale / 30f;
			foreach (var c in Active().Where(c => !c.started))
			{
				c.started = true;
				c.Send("Start");
			}
			foreach (var c in Active())
				c.Send("Update");
			foreach (var c in coroutines.ToList())
				if (Time.time >= c.until)
				{
					coroutines.Remove(c);
					Resume(c.owner, c.routine);
				}
			foreach (var c in Active())
				c.Send("LateUpdate");
			keyDown = null;
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add((owner, routine, routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time));
		}

		static List<MonoBehaviour> Active() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
	}

	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Removal happens at once, children stay in the object list and no OnDestroy is sent;
		/// Unity destroys at the end of the frame, takes the children too and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject g && g.activeInHierarchy)
				g.Notify(false);
			Engine.objects.Remove(obj as GameObject);
		}

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

		public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();

		public override string ToString() => name + " (" + GetType().FullName + ")";
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (activeInHierarchy)
				(c as MonoBehaviour)?.Enable(true);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			var tree = Tree().ToList();
			var was = tree.Select(g => g.activeInHierarchy).ToList();
			active = value;
			for (int i = 0; i < tree.Count; i++)
				if (tree[i].activeInHierarchy != was[i])
					tree[i].Notify(!was[i]);
		}

		IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

		internal void Notify(bool enabled)
		{
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
				c.Enable(enabled);
		}

		internal void Send(string message, params object[] args)
		{
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
				c.Send(message, args);
		}

		/// <summary>
		/// Matches whole names only; Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		bool awake;

		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

		internal void Enable(bool enabled)
		{
			if (enabled && !awake)
			{
				awake = true;
				Send("Awake");
			}
			Send(enabled ? "OnEnable" : "OnDisable");
		}

		internal void Send(string message, params object[] args) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation = new Quaternion { w = 1 };

		public Transform parent
		{
			get => parentTransform;
			// Null throws here and the old parent keeps this child listed; Unity accepts null to
			// unparent and moves the child.
			set
			{
				parentTransform = value;
				value.children.Add(this);
			}
		}

		public Transform GetChild(int index) => children[index];
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		// Degrees, applied about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			double h = Math.PI / 360, cx = Math.Cos(x * h), sx = Math.Sin(x * h), cy = Math.Cos(y * h), sy = Math.Sin(y * h), cz = Math.Cos(z * h), sz = Math.Sin(z * h);
			return new Quaternion
			{
				x = (float)(sx * cy * cz + cx * sy * sz),
				y = (float)(cx * sy * cz - sx * cy * sz),
				z = (float)(cx * cy * sz - sx * sy * cz),
				w = (float)(cx * cy * cz + sx * sy * sz)
			};
		}

		/// <summary>
		/// t is not clamped here; Unity's Lerp clamps it to the range 0 to 1.
		/// </summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			var q = new Quaternion { x = a.x + (b.x - a.x) * t, y = a.y + (b.y - a.y) * t, z = a.z + (b.z - a.z) * t, w = a.w + (b.w - a.w) * t };
			float n = (float)Math.Sqrt(Dot(q, q));
			return new Quaternion { x = q.x / n, y = q.y / n, z = q.z / n, w = q.w / n };
		}

		static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		// Equal when the rotations are all but the same, as the engine compares them.
		public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
		public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float timeScale { get; set; }
	}

	public enum KeyCode { S, R, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());
		public static bool GetKeyDown(string name) => string.Equals(name, Engine.keyDown, StringComparison.OrdinalIgnoreCase);
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Loads at once inside the calling frame; Unity finishes a level load in the next frame.
		/// </summary>
		public static void LoadLevel(int index) => Engine.Load(index);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		/// <summary>
		/// Writes the file on every call; Unity keeps values in memory until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			var lines = File.Exists(FileName) ? File.ReadAllLines(FileName).Where(l => !l.StartsWith(key + "=")).ToList() : new List<string>();
			lines.Add(key + "=" + value);
			File.WriteAllLines(FileName, lines);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class CanvasRenderer
	{
		float alpha = 1;
		public void SetAlpha(float alpha) => this.alpha = alpha;
		public float GetAlpha() => alpha;
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public CanvasRenderer canvasRenderer = new CanvasRenderer();

		/// <summary>
		/// ignoreTimeScale is ignored, so the fade follows scaled Time.time; Unity uses unscaled
		/// time when it is true.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => StartCoroutine(Fade(alpha, duration));

		IEnumerator Fade(float alpha, float duration)
		{
			float from = canvasRenderer.GetAlpha(), start = Time.time;
			while (Time.time < start + duration)
			{
				canvasRenderer.SetAlpha(from + (alpha - from) * (Time.time - start) / duration);
				yield return null;
			}
			canvasRenderer.SetAlpha(alpha);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
	}
}
