// Stand-in for the game engine's services (UnityEngine): time, application, input, saved preferences,
// physics with box colliders, legacy animation, audio, meshes and renderers, camera and immediate GUI.
// Sound and pictures are not made: a played clip prints a line, a screenshot is a blank PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; internal set; }
		/// <summary>Scaled game time since the start.</summary>
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		static string path;
		/// <summary>Settable; by default the PERSISTENT_DATA_PATH variable, else ./save.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = path ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "save";
				Directory.CreateDirectory(p);
				return p;
			}
			// Unity's persistentDataPath has no setter; here setting it also drops the cached
			// PlayerPrefs so they are read again from the new folder.
			set { path = value; PlayerPrefs.cache = null; }
		}
		/// <summary>
		/// Always Android in this stub, whatever the host runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int loadedLevel { get; internal set; }
		/// <summary>At the end of the frame.</summary>
		public static void LoadLevel(int index) => Engine.pendingLoad = index;
		public static void Quit() => Engine.quitRequested = true;
		/// <summary>Writes a blank picture under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string file = Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 here; Unity reports the real display size.
		/// </summary>
		public static int width => 800;
		public static int height => 480;
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// Does nothing here; Unity's attaches the calling thread to the Java VM.
		/// </summary>
		public static void AttachCurrentThread() { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Kept in a file in persistentDataPath; a missing key reads as "" or 0.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> cache;
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (cache != null) return cache;
				cache = new Dictionary<string, string>();
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) cache[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return cache;
			}
		}

		static void Set(string key, string value)
		{
			Prefs[key] = value;
			// Each set rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			System.IO.File.WriteAllLines(File, cache.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt(string key, int defaultValue = 0) =>
			Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value.ToString());
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetString(string key, string value) => Set(key, value);
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
		internal static Queue<Touch> pendingTouches = new Queue<Touch>();
		static Touch[] current = new Touch[0];

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static Touch[] touches => current;

		/// <summary>Keys fed before the frame are down for it; one fed touch a frame.</summary>
		internal static void NextFrame()
		{
			keys = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
			current = pendingTouches.Count > 0 ? new[] { pendingTouches.Dequeue() } : new Touch[0];
		}

		internal static void Clear()
		{
			keys.Clear();
			pendingKeys.Clear();
			pendingTouches.Clear();
			current = new Touch[0];
		}
	}

	/// <summary>An axis-aligned box at the object's position.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box ignores rotation and stays axis-aligned, while Unity's BoxCollider turns with
		/// its object.
		/// </summary>
		internal Vector3 Min => transform.position + center - Vector3.Scale(size, transform.lossyScale) / 2;
		internal Vector3 Max => transform.position + center + Vector3.Scale(size, transform.lossyScale) / 2;
		internal bool Live => enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy;
	}

	public class BoxCollider : Collider { }

	public class CharacterController : Collider
	{
		/// <summary>
		/// Moves straight through everything; Unity's CharacterController.Move slides along
		/// colliders and returns CollisionFlags.
		/// </summary>
		public void Move(Vector3 motion) => transform.position += motion;
	}

	/// <summary>
	/// A Behaviour with an enabled flag here; Unity's Rigidbody is a plain Component.
	/// </summary>
	public class Rigidbody : Behaviour
	{
		public Vector3 velocity;
		public bool freezeRotation;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		internal static HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		internal static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignored.Add(key);
			else ignored.Remove(key);
		}

		static bool Ignored(Collider a, Collider b) =>
			ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)));

		static IEnumerable<Collider> Colliders() =>
			Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().Where(c => c.Live);

		/// <summary>The nearest non-trigger collider whose layer the mask takes.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float best = maxDistance;
			// A ray starting inside a box hits it at distance 0 here; Unity does not report
			// colliders that contain the ray's origin.
			foreach (Collider c in Colliders().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float near = 0, far = float.MaxValue;
				Vector3 min = c.Min, max = c.Max;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
					float v = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
					float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
					if (Math.Abs(v) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (!miss && near <= best)
				{
					best = near;
					hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 a0 = a.Min, a1 = a.Max, b0 = b.Min, b1 = b.Max;
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
		}

		/// <summary>OnTriggerEnter on both objects for each trigger overlap that is new this frame.</summary>
		internal static void Triggers()
		{
			// Unlike Unity, no Rigidbody is needed on either side and there is no OnTriggerStay or
			// OnTriggerExit; a pair that separates and overlaps again fires Enter again.
			var all = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider t in all.Where(c => c.isTrigger))
				foreach (Collider o in all)
					if (o != t && o.gameObject != t.gameObject && !Ignored(t, o) && Overlap(t, o)) now.Add((t, o));
			foreach (var (t, o) in now.Where(p => !overlaps.Contains(p)))
			{
				foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, "OnTriggerEnter", o);
				foreach (MonoBehaviour b in o.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, "OnTriggerEnter", t);
			}
			overlaps = now;
		}
	}

	public enum WrapMode { Default, Once, Loop }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public WrapMode wrapMode;
		public float time;
		internal int fired;
	}

	/// <summary>Legacy animation: clips by name; events call the method on this object's behaviours.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		internal Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;
		readonly Queue<string> queued = new Queue<string>();

		internal override void Cloned()
		{
			clips = new Dictionary<string, AnimationClip>(clips);
			states = new Dictionary<string, AnimationState>();
			playing = null;
		}

		public void AddClip(AnimationClip c, string newName)
		{
			clips[newName] = c;
			if (clip == null) clip = c;
		}

		/// <summary>Made on demand.</summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s))
				{
					clips.TryGetValue(name, out AnimationClip c);
					states[name] = s = new AnimationState { name = name, clip = c };
				}
				return s;
			}
		}

		public bool IsPlaying(string name) => playing?.name == name;

		public bool Play() => clip != null && Play(clips.FirstOrDefault(p => p.Value == clip).Key ?? AddDefault());
		string AddDefault() { clips[clip.name] = clip; return clip.name; }

		public bool Play(string name)
		{
			queued.Clear();
			AnimationState s = this[name];
			if (s.clip == null) return false;
			s.time = 0;
			s.fired = 0;
			playing = s;
			return true;
		}

		/// <summary>
		/// Switches at once with no blending, whereas Unity fades between the clips over time.
		/// </summary>
		public void CrossFade(string name)
		{
			if (playing?.name != name) Play(name);
		}

		public void CrossFadeQueued(string name)
		{
			if (playing == null) Play(name);
			else queued.Enqueue(name);
		}

		public void Stop()
		{
			playing = null;
			queued.Clear();
		}

		internal void Advance(float dt)
		{
			AnimationState s = playing;
			if (s == null) return;
			s.time += dt;
			var events = s.clip.events.OrderBy(e => e.time).ToList();
			while (playing == s && s.fired < events.Count && events[s.fired].time <= s.time)
			{
				string method = events[s.fired++].functionName;
				foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, method);
			}
			if (playing != s || s.time < s.clip.length) return;
			WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode;
			if (mode == WrapMode.Loop) { s.time = 0; s.fired = 0; }
			else if (queued.Count > 0) Play(queued.Dequeue());
			else playing = null;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>Plays nothing: each played clip prints a line.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float until = -1;
		public bool isPlaying => Time.time < until;
		public void Play()
		{
			if (clip == null) return;
			Console.WriteLine("[sound] " + clip.name);
			until = Time.time + clip.length;
		}
		public void PlayOneShot(AudioClip c)
		{
			if (c != null) Console.WriteLine("[sound] " + c.name);
		}
	}

	public class Texture : Object { }
	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		internal Material Copy() => (Material)ShallowCopy();
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		bool own;
		internal override void Cloned() { own = false; sharedMaterials = (Material[])sharedMaterials.Clone(); }
		public Material sharedMaterial
		{
			get => sharedMaterials.FirstOrDefault();
			set => sharedMaterials = new[] { value };
		}
		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!own && sharedMaterial != null) { sharedMaterial = sharedMaterial.Copy(); own = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; own = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		/// <summary>Appends each instance's vertices through its matrix; null meshes are passed over.</summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
		{
			// mergeSubMeshes is ignored; all triangles go into one list.
			var verts = new List<Vector3>();
			var tris = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int offset = verts.Count;
				verts.AddRange(ci.mesh.vertices.Select(v => useMatrices ? ci.transform.MultiplyPoint(v) : v));
				tris.AddRange(ci.mesh.triangles.Select(t => t + offset));
			}
			vertices = verts.ToArray();
			triangles = tris.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>A new empty mesh when there is none.</summary>
		public Mesh mesh
		{
			get => sharedMesh ??= new Mesh { name = name };
			set => sharedMesh = value;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

		/// <summary>Pixels from the bottom left; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			if (Math.Abs(local.z) < 1e-6f) return new Vector3(Screen.width / 2f, Screen.height / 2f, local.z);
			return new Vector3(Screen.width / 2f + local.x / local.z * f, Screen.height / 2f + local.y / local.z * f, local.z);
		}
	}

	public enum TextAnchor { UpperLeft, MiddleCenter, LowerCenter }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { normal.textColor = other.normal.textColor; alignment = other.alignment; }
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	/// <summary>Draws nothing: each label is kept as text for the screen.</summary>
	public static class GUI
	{
		public static GUISkin skin { get; } = new GUISkin();
		public static void Label(Rect position, string text, GUIStyle style) =>
			Engine.labels.Add($"{text} at ({position.x:F0}, {position.y:F0})");
	}
}
