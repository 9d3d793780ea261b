// Stand-in for the game engine's player loop (UnityEngine), with the small host-facing part that the
// start and the tests drive: scene builders by build index, loading, frames, input and a full reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<string> labels = new List<string>();
		static Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int pendingLoad = -1, frame;
		static bool building;

		/// <summary>How many scenes have been loaded.</summary>
		public static int loads;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;
		/// <summary>The GUI labels drawn in the last frame.</summary>
		public static IReadOnlyList<string> Labels => labels;
		/// <summary>The objects of the loaded scene and those kept across loads, in creation order.</summary>
		public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

		public static void Register(int buildIndex, Action builder) => builders[buildIndex] = builder;

		/// <summary>Unloads all but the kept objects, runs the builder, then Awake and OnEnable.</summary>
		public static void Load(int buildIndex)
		{
			pendingLoad = -1;
			loads++;
			Unload(false);
			int before = objects.Count;
			building = true;
			try { builders[buildIndex](); }
			finally { building = false; }
			Application.loadedLevel = buildIndex;
			Time.timeSinceLevelLoad = 0;
			Activate(objects.Skip(before).Where(o => o.activeInHierarchy).ToList());
		}

		/// <summary>Takes the objects, with their children, out of the scene: prefabs that only Instantiate brings in.</summary>
		public static void MakePrefab(GameObject prefab)
		{
			foreach (Transform t in prefab.transform.Tree())
			{
				objects.Remove(t.gameObject);
				t.gameObject.inScene = false;
			}
		}

		/// <summary>Everything gone: objects, PlayerPrefs cache, time, input, physics settings.</summary>
		public static void Reset()
		{
			Unload(true);
			destroyQueue.Clear();
			labels.Clear();
			pendingLoad = -1;
			quitRequested = false;
			Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0;
			Time.timeScale = 1;
			PlayerPrefs.cache = null;
			Input.Clear();
			Physics.ignored.Clear();
			Physics.overlaps.Clear();
		}

		static void Unload(bool all)
		{
			var gone = objects.Where(o => all || !o.transform.root.gameObject.keep).ToList();
			Deactivate(gone.Where(o => o.activeInHierarchy).ToList());
			foreach (GameObject go in gone) Kill(go);
		}

		/// <summary>
		/// OnDestroy is never called here, neither on unload nor on Destroy, while Unity sends
		/// OnDestroy to destroyed behaviours.
		/// </summary>
		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
		}

		public static void Key(KeyCode key) => Input.pendingKeys.Add(key);
		public static void Touch(Touch touch) => Input.pendingTouches.Enqueue(touch);

		public static void PointerDown(GameObject go) => Pointer(go, t => t.pointerDown, "pointer down");
		public static void PointerUp(GameObject go) => Pointer(go, t => t.pointerUp, "pointer up");

		static void Pointer(GameObject go, Func<EventSystems.EventTrigger, Events.UnityEvent<EventSystems.BaseEventData>> pick, string where)
		{
			foreach (var trigger in go.components.OfType<EventSystems.EventTrigger>())
				Guard(() => pick(trigger).Invoke(new EventSystems.BaseEventData()), where);
		}

		/// <summary>Runs frames for that much unscaled time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < (int)Math.Round(seconds / FrameTime) && !quitRequested; i++) Frame();
		}

		/// <summary>
		/// Unlike Unity's player loop, no FixedUpdate or LateUpdate is called, and trigger
		/// callbacks come after Update, coroutines, invokes and animation instead of before Update.
		/// </summary>
		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Input.NextFrame();

			foreach (MonoBehaviour b in StartNew())
				if (Alive(b)) Call(b, "Update");
			foreach (MonoBehaviour b in Behaviours())
				foreach (Routine r in b.routines.ToList())
					if (Alive(b) && b.routines.Contains(r) && r.frame < frame && Time.time >= r.wake) Step(b, r);
			foreach (MonoBehaviour b in Behaviours())
				foreach (Routine inv in b.invokes.ToList())
				{
					if (!Alive(b) || !b.invokes.Contains(inv) || Time.time < inv.wake) continue;
					if (inv.rate >= 0) inv.wake += Math.Max(inv.rate, FrameTime);
					else b.invokes.Remove(inv);
					Call(b, inv.name);
				}
			foreach (Animation a in Live<Animation>()) a.Advance(Time.deltaTime);
			// Bodies move by velocity alone, with no gravity or collision response, unlike a
			// default Unity Rigidbody.
			foreach (Rigidbody r in Live<Rigidbody>()) r.transform.position += r.velocity * Time.deltaTime;
			Physics.Triggers();
			labels.Clear();
			foreach (MonoBehaviour b in Behaviours()) if (Alive(b)) Call(b, "OnGUI");

			var queue = destroyQueue.ToList();
			destroyQueue.Clear();
			foreach (Object o in queue) DestroyNow(o);
			if (pendingLoad >= 0) Load(pendingLoad);
		}

		/// <summary>Start for the behaviours that have not started, as at a frame's top and before input; returns the live ones.</summary>
		public static List<MonoBehaviour> StartNew()
		{
			var live = Behaviours();
			foreach (MonoBehaviour b in live)
				if (!b.started && Alive(b)) { b.started = true; Call(b, "Start"); }
			return live;
		}

		static bool Alive(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		static List<MonoBehaviour> Behaviours() => Live<MonoBehaviour>().Where(b => b.awoken).ToList();
		internal static List<T> Live<T>() where T : Behaviour =>
			objects.ToList().Where(o => !o.destroyed && o.activeInHierarchy)
				.SelectMany(o => o.components.ToList()).OfType<T>().Where(b => b.enabled && !b.destroyed).ToList();

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				var tree = go.transform.Tree().Select(t => t.gameObject).ToList();
				Deactivate(tree.Where(g => g.activeInHierarchy).ToList());
				go.transform.parentT?.children.Remove(go.transform);
				foreach (GameObject g in tree) Kill(g);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b && c.gameObject.activeInHierarchy) Deactivate(new List<GameObject>(), b);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		/// <summary>Awake on those not yet awake, then OnEnable; animations that play automatically start.</summary>
		internal static void Activate(List<GameObject> gos, Component only = null)
		{
			if (building) return;
			gos = gos.Where(g => g.inScene && !g.destroyed).ToList();
			var bs = gos.SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(b => only == null || b == only).ToList();
			foreach (MonoBehaviour b in bs)
				if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			foreach (MonoBehaviour b in bs)
				if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
			if (only == null)
				foreach (Animation a in gos.SelectMany(g => g.components).OfType<Animation>())
					if (a.playAutomatically && a.clip != null && a.gameObject.activeInHierarchy) a.Play();
		}

		/// <summary>OnDisable on the active behaviours; their coroutines stop.</summary>
		internal static void Deactivate(List<GameObject> gos, MonoBehaviour only = null)
		{
			if (building) return;
			var bs = only != null ? new List<MonoBehaviour> { only }
				: gos.Where(g => g.inScene).SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in bs)
			{
				b.routines.Clear();
				if (b.awoken && b.enabled) Call(b, "OnDisable");
			}
			foreach (Animation a in gos.SelectMany(g => g.components).OfType<Animation>()) a.Stop();
		}

		/// <summary>Copies the object with its children and components; references inside point at the copy.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var clones = new List<GameObject>();
			GameObject Copy(GameObject g, Transform parent)
			{
				var c = (GameObject)g.ShallowCopy();
				c.components = new List<Component>();
				c.keep = c.inScene = false;
				map[g] = c;
				clones.Add(c);
				foreach (Component comp in g.components)
				{
					var cc = (Component)comp.ShallowCopy();
					cc.gameObject = c;
					c.components.Add(cc);
					map[comp] = cc;
					cc.Cloned();
				}
				c.transform = (Transform)map[g.transform];
				c.transform.children = new List<Transform>();
				c.transform.parentT = parent;
				parent?.children.Add(c.transform);
				foreach (Transform child in g.transform.children) Copy(child.gameObject, c.transform);
				return c;
			}
			GameObject root = Copy(src, null);
			root.name = src.name + "(Clone)";
			// Only fields holding an Object or an Object array are pointed at the copy; references
			// kept in lists stay on the originals, whereas Unity's Instantiate also remaps
			// serialized List fields.
			foreach (Component c in clones.SelectMany(g => g.components))
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
						else if (v is Object[] arr && arr.Any(e => e is not null && map.ContainsKey(e)))
						{
							var copy = (Object[])arr.Clone();
							for (int i = 0; i < copy.Length; i++)
								if (copy[i] is not null && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
							f.SetValue(c, copy);
						}
					}
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (GameObject g in clones) g.inScene = true;
			objects.AddRange(clones);
			Activate(clones.Where(g => g.activeInHierarchy).ToList());
			return map[original];
		}

		/// <summary>Calls a method by name, any visibility; an exception is printed and play goes on.</summary>
		internal static object Call(Component target, string method, params object[] args)
		{
			MethodInfo m = Find(target.GetType(), method, args.Length);
			if (m == null) return null;
			object result = null;
			Guard(() => result = m.Invoke(target, args), target.GetType().Name + "." + method);
			return result;
		}

		internal static MethodInfo Find(Type type, string method, int argCount)
		{
			if (methods.TryGetValue((type, method, argCount), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == argCount);
			return methods[(type, method, argCount)] = m;
		}

		public static void Guard(Action action, string where)
		{
			try { action(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
				Console.WriteLine($"[exception] {where}: {e.GetType().Name}: {e.Message} {at}");
			}
		}

		/// <summary>One step of a coroutine: on to its next yield, which sets when it wakes.</summary>
		internal static void Step(MonoBehaviour b, Routine r)
		{
			r.frame = frame;
			bool more = false;
			Guard(() => more = r.routine.MoveNext(), b.GetType().Name + "." + (r.name ?? "coroutine"));
			if (!more) { b.routines.Remove(r); return; }
			// Only WaitForSeconds delays; any other yielded value, a nested coroutine included,
			// resumes on the next frame, whereas Unity waits for a yielded coroutine to finish.
			r.wake = Time.time + (r.routine.Current is WaitForSeconds w ? w.seconds : 0);
		}
	}
}
