// A stand-in for the Unity engine's runtime, not the engine: the frame loop, level loading, input,
// physics raycasts, camera, GUI labels, saved prefs, sound and animation bookkeeping. Only the
// members the game's scripts and the example host call; nothing is drawn, heard or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The host's scene builders by level name.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingLevel;

		public static string loadedLevelName { get; private set; }

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			pendingLevel = name;
		}

		/// <summary>One frame: Starts, Updates, coroutines, LateUpdates, OnGUIs, then destroys and a level load.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			GUI.labels.Clear();
			List<MonoBehaviour> scripts = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

			foreach (MonoBehaviour script in scripts.Where(s => !s.started && s.running))
			{
				script.started = true;
				Call(script, "Start");
			}

			Call(scripts, "Update");

			foreach (var coroutine in coroutines.ToArray())
			{
				if (!coroutine.owner.gameObject.live || !Run(coroutine.owner, "coroutine", coroutine.routine.MoveNext))
				{
					coroutines.Remove(coroutine);
				}
			}

			Call(scripts, "LateUpdate");
			Call(scripts, "OnGUI");
			Input.keysDown.Clear();
			Input.mouseButtonDown = false;
			Object.DestroyPending();
			Load();
		}

		static void Load()
		{
			string name = pendingLevel;
			pendingLevel = null;

			if (name == null)
			{
				return;
			}

			if (!scenes.TryGetValue(name, out Action build))
			{
				Console.Error.WriteLine($"Level '{name}' couldn't be loaded because it has not been added to the build settings.");
				return;
			}

			GameObject.all.ToList().ForEach(g => g.DestroyNow());
			GameObject.all.Clear();
			coroutines.Clear();
			loadedLevelName = name;
			build();
		}

		static void Call(List<MonoBehaviour> scripts, string method)
		{
			foreach (MonoBehaviour script in scripts.Where(s => s.started))
			{
				if (script.running)
				{
					Call(script, method);
				}
			}
		}

		static void Call(MonoBehaviour script, string name)
		{
			var key = (script.GetType(), name);

			if (!methods.TryGetValue(key, out MethodInfo method))
			{
				methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			}

			if (method != null)
			{
				// A Start or other method that returns an IEnumerator is only called here, and C#
				// runs no iterator body until MoveNext, so its body never runs; Unity would run
				// such a Start as a coroutine.
				Run(script, name, () => method.Invoke(script, null) != null);
			}
		}

		/// <summary>An exception from a script is logged and the frame goes on, as in the engine.</summary>
		static bool Run(MonoBehaviour script, string name, Func<bool> call)
		{
			try
			{
				return call();
			}
			catch (Exception e)
			{
				e = e is TargetInvocationException { InnerException: Exception inner } ? inner : e;
				Console.Error.WriteLine($"{script.GetType().Name}.{name}: {e.GetType().Name}: {e.Message}");
				return false;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public struct Touch
	{
		public Vector2 position;
		public int tapCount;
	}

	/// <summary>Input as the host sets it; key and mouse-button downs last one frame.</summary>
	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> keysDown = new HashSet<string>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static bool mouseButtonDown;
		public static Vector3 mousePosition;

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		public static bool GetKeyDown(string name) => keysDown.Contains(name);
		public static bool anyKeyDown => keysDown.Count > 0 || mouseButtonDown;
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640 in this stub, where Unity gives the size of the actual screen or
		/// window.
		/// </summary>
		public static int width => 960;
		public static int height => 640;
	}

	/// <summary>Saved ints, kept as key=value lines in the file that UNITY_PREFS names, or prefs.txt.</summary>
	public static class PlayerPrefs
	{
		static string path => Environment.GetEnvironmentVariable("UNITY_PREFS") ?? "prefs.txt";

		static Dictionary<string, int> Read() => File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			// Each SetInt rewrites the file at once in this stub; Unity keeps prefs in its own
			// platform store and writes them to disk on Save or on quit.
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public struct LayerMask
	{
		int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform => collider.transform;
	}

	/// <summary>A box (center, size) in its object's local space.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The distance along the ray to the box, or -1; a ray that starts inside misses.</summary>
		internal float Cast(Vector3 origin, Vector3 direction)
		{
			Vector3 o = transform.InverseTransformPoint(origin) - center, d = transform.InverseTransformDirection(direction);
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };

			if (Enumerable.Range(0, 3).All(i => Math.Abs(os[i]) <= half[i]))
			{
				return -1;
			}

			float near = 0, far = float.MaxValue;

			for (int i = 0; i < 3; i++)
			{
				if (ds[i] == 0)
				{
					if (Math.Abs(os[i]) > half[i])
					{
						return -1;
					}

					continue;
				}

				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}

			return near <= far ? near : -1;
		}
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider on a live object whose layer is in the mask.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			direction = direction.normalized;

			foreach (Collider collider in GameObject.all.Where(g => g.live && (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components.OfType<Collider>()))
			{
				float distance = collider.enabled ? collider.Cast(origin, direction) : -1;

				if (distance >= 0 && distance <= maxDistance && (hitInfo.collider is null || distance < hitInfo.distance))
				{
					hitInfo = new RaycastHit { collider = collider, distance = distance };
				}
			}

			return !(hitInfo.collider is null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);

		/// <summary>
		/// This stub casts against every layer; Unity's overload without a mask uses its default
		/// raycast layers, which leave out the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.MaxValue, -1);
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float fieldOfView = 60;

		/// <summary>The live camera tagged MainCamera.</summary>
		public static Camera main => GameObject.all.Where(g => g.live && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

		float tanHalf => (float)Math.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
		float aspect => (float)Screen.width / Screen.height;

		/// <summary>A ray through a screen point, origin bottom-left.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * tanHalf * aspect, y = (position.y / Screen.height * 2 - 1) * tanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / local.z / tanHalf / aspect + 1) / 2 * Screen.width, (local.y / local.z / tanHalf + 1) / 2 * Screen.height, local.z);
		}
	}

	public class GUIStyle
	{
	}

	/// <summary>Keeps the labels of the last frame with their colour for the host; draws nothing.</summary>
	public static class GUI
	{
		public static readonly List<(string text, Color color)> labels = new List<(string, Color)>();
		public static Matrix4x4 matrix;
		public static Color color = new Color(1, 1, 1);

		/// <summary>
		/// The rect and style are ignored and nothing is drawn, unlike Unity; the label only lands
		/// in labels, which RunFrame clears at the start of each frame.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style)
		{
			labels.Add((text, color));
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Keeps the clips played, for the host; plays nothing.</summary>
	public class AudioSource : Behaviour
	{
		public static readonly List<AudioClip> played = new List<AudioClip>();
		public float pitch = 1;

		public void PlayOneShot(AudioClip clip)
		{
			played.Add(clip);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public enum WrapMode { Once = 1, ClampForever = 8 }

	public class AnimationState
	{
		public float speed = 1;
		public float time;
		public float length = 1;
		public WrapMode wrapMode;
	}

	/// <summary>Keeps the states and which clip plays; a state is made when first asked for.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		/// <summary>
		/// An unknown name makes a new state here, where Unity gives null.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState state) ? state : states[name] = new AnimationState();

		/// <summary>
		/// Plays the first state that was asked for, or null when none was; Unity plays the
		/// component's default clip.
		/// </summary>
		public void Play() => Play(states.Keys.FirstOrDefault());
		public void Play(string name) => playing = name;
		/// <summary>
		/// True from Play of that name until another Play, as no clip ever ends here; in Unity a
		/// clip that does not loop stops playing when it ends.
		/// </summary>
		public bool IsPlaying(string name) => playing == name;
	}

	public class Material
	{
		public Color color;

		public void SetColor(string name, Color value)
		{
			// Only _Color is kept and other names are ignored; Unity sets any colour property the
			// material's shader has.
			if (name == "_Color")
			{
				color = value;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public enum FogMode { Linear = 1 }

	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode;
		public static float fogStartDistance, fogEndDistance;
		public static Color fogColor, ambientLight;
	}

	public class HideInInspector : Attribute
	{
	}
}
