// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement). Unity is not
// rebuilt: this holds only the members the game's scripts call, plus Engine, the frame loop that the host
// drives in Unity's place. Nothing is drawn; objects, messages, coroutines, fades and scene loads are kept
// in memory as Unity would order them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Builds the scene of the given name; the host sets it, and every scene load calls it.
		public static Action<string> SceneBuilder;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static bool Quit;
		internal static double time;
		internal static int frameCount;
		internal static string sceneName = "", pendingScene;
		internal static readonly List<Routine> routines = new List<Routine>();

		// Lets the given seconds pass in frames of 0.1 s.
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 10); i > 0; i--)
			{
				Frame(0.1f);
			}
		}

		public static void Frame(float seconds)
		{
			float scaled = seconds * Time.timeScale;
			time += scaled;
			frameCount++;
			foreach (MonoBehaviour behaviour in Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
			{
				if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.gameObject.destroyed)
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			foreach (UI.Image image in Objects.SelectMany(o => o.components).OfType<UI.Image>())
			{
				image.Tick(seconds, scaled);
			}
			foreach (Routine routine in routines.ToList())
			{
				if (routines.Contains(routine) && routine.frame < frameCount && time + 1e-4 >= routine.until && !routine.owner.gameObject.destroyed)
				{
					routine.Step();
				}
			}
			foreach (GameObject destroyed in Objects.Where(o => o.destroyed).ToList())
			{
				Remove(destroyed);
			}
			if (pendingScene != null)
			{
				Load();
			}
		}

		static void Load()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject root in Objects.Where(o => !o.kept && o.transform.parent == null).ToList())
			{
				Remove(root);
			}
			sceneName = name;
			Console.WriteLine("Scene " + name + " loaded");
			int first = Objects.Count;
			SceneBuilder(name);
			foreach (GameObject root in Objects.Skip(first).Where(o => o.transform.parent == null).ToList())
			{
				Wake(root);
			}
		}

		// Awake once and OnEnable for the behaviours of an object that has become active, and its children.
		internal static void Wake(GameObject target)
		{
			if (!target.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
			{
				if (!behaviour.awake)
				{
					behaviour.awake = true;
					behaviour.Send("Awake");
				}
				if (behaviour.enabled)
				{
					behaviour.Send("OnEnable");
				}
			}
			foreach (Transform child in target.transform.children.ToList())
			{
				Wake(child.gameObject);
			}
		}

		static void Remove(GameObject target)
		{
			foreach (Transform child in target.transform.children.ToList())
			{
				Remove(child.gameObject);
			}
			target.destroyed = true;
			target.transform.parent = null;
			Objects.Remove(target);
			routines.RemoveAll(r => r.owner.gameObject == target);
		}
	}

	class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		public double until;
		public int frame;

		// Runs the coroutine to its next yield; a WaitForSeconds holds it for that much game time.
		public void Step()
		{
			if (!body.MoveNext())
			{
				Engine.routines.Remove(this);
				return;
			}
			// Unity also waits on other yield instructions, such as a nested coroutine; here
			// anything else resumes on a later frame.
			WaitForSeconds wait = body.Current as WaitForSeconds;
			until = Engine.time + (wait != null ? wait.seconds : 0);
			frame = Engine.frameCount;
		}
	}

	public class Object
	{
		/// <summary>
		/// Unity's operator also gives false for a destroyed object; this one checks only for null.
		/// </summary>
		public static implicit operator bool(Object exists)
		{
			return exists != null;
		}

		/// <summary>
		/// Only GameObjects work here: a Component makes the cast throw, where Unity destroys just
		/// that component.
		/// </summary>
		public static void Destroy(Object target)
		{
			((GameObject)target).destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		/// <summary>
		/// Unlike Unity's, the copy gets the root's components but none of its children, and the
		/// rotation is ignored.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			foreach (Component component in source.components.Skip(1))
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				clone.awake = clone.started = false;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			Engine.Wake(copy);
			return copy;
		}

		public static T FindObjectOfType<T>()
		{
			return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal bool destroyed, kept;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Exact names only; Unity also accepts paths with "/".
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		// Activation wakes the object's behaviours; deactivation stops the coroutines of all that it hides.
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (value && !was)
			{
				Engine.Wake(this);
			}
			else if (!value)
			{
				// Unity also sends OnDisable when an object is hidden; this stub sends none.
				Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awake, started;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		// A message, as Unity sends it: a method of that name with no parameters, private ones too.
		internal void Send(string message)
		{
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				// Disabling sends no OnDisable here, unlike Unity.
				bool wake = value && !isEnabled && gameObject.activeInHierarchy;
				isEnabled = value;
				if (wake)
				{
					Send("OnEnable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns nothing, where Unity returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Routine started = new Routine { owner = this, body = routine };
			Engine.routines.Add(started);
			started.Step();
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
		}
	}

	public class Transform : Component
	{
		// Faced direction, as LookAt leaves it.
		public Vector3 forward = new Vector3(0, 0, 1);
		public Vector3 localPosition;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			// Parent rotation and scale are left out, unlike Unity, so a child's world position is
			// the parent's plus its own offset.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = world;
		}

		public void LookAt(Vector3 target)
		{
			forward = (target - position).normalized;
		}

		public void Translate(Vector3 translation)
		{
			position = position + translation;
		}

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.gameObject.name == name);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public class Collider : Component
	{
	}

	public class AudioSource : Behaviour
	{
		public int playCount;

		/// <summary>
		/// Plays no sound; it only counts calls.
		/// </summary>
		public void Play()
		{
			playCount++;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 normalized
		{
			get
			{
				float length = (float)Math.Sqrt(x * x + y * y + z * z);
				return length == 0 ? this : new Vector3(x / length, y / length, z / length);
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString()
		{
			return FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
	}

	// Kept in memory while the program runs.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public static class Application
	{
		public static string loadedLevelName
		{
			get { return Engine.sceneName; }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Quit");
			Engine.Quit = true;
		}
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel(int index)
		{
			Console.WriteLine("Quality level " + index);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		public float alpha = 1;
		float from, target = 1, duration, elapsed;
		bool ignoreTimeScale;

		// Moves alpha to the target over the given seconds of game time, or real time when told to.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			from = this.alpha;
			target = alpha;
			this.duration = duration;
			this.ignoreTimeScale = ignoreTimeScale;
			elapsed = 0;
			if (duration <= 0)
			{
				this.alpha = alpha;
			}
		}

		internal void Tick(float seconds, float scaled)
		{
			if (alpha != target)
			{
				elapsed += ignoreTimeScale ? seconds : scaled;
				alpha = elapsed >= duration - 1e-4f ? target : from + (target - from) * elapsed / duration;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	// Loads take effect at the end of the frame.
	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene { name = Engine.sceneName };
		}

		public static void LoadScene(string sceneName)
		{
			Engine.pendingScene = sceneName;
		}

		public static void LoadSceneAsync(string sceneName)
		{
			// Unity loads in the background and returns an AsyncOperation; here it is the same as
			// LoadScene.
			Engine.pendingScene = sceneName;
		}
	}
}
