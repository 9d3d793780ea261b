// Stand-in for the game engine's object model (UnityEngine): Object, GameObject, Component,
// Transform, Behaviour and MonoBehaviour with coroutines and Invoke, and the component attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menu) { }
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>A destroyed object equals null, as in the engine.</summary>
		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override string ToString() => name;

		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		/// <summary>At the end of the frame.</summary>
		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// This marks the root of the whole hierarchy; Unity applies DontDestroyOnLoad only to
			// root objects and warns when it is given a child.
			if (go) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Any string can be assigned as a tag in this stub, while Unity throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, keep, inScene;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; internal set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			inScene = true;
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public Renderer renderer => GetComponent<Renderer>();

		public void SetActive(bool value)
		{
			if (active == value) return;
			var tree = transform.Tree().Select(t => (t.gameObject, t.gameObject.activeInHierarchy)).ToList();
			active = value;
			var changed = tree.Where(p => p.gameObject.activeInHierarchy != p.activeInHierarchy).Select(p => p.gameObject).ToList();
			if (value) Engine.Activate(changed);
			else Engine.Deactivate(changed);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.type) == null) AddComponent(req.type);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Activate(new List<GameObject> { this }, c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		/// <summary>
		/// In this stub, a tag that no object carries gives an empty array; Unity throws when the
		/// tag is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.objects.Where(o => o.tag == tag && !o.destroyed && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>This object and its children, active ones only.</summary>
		public T[] GetComponentsInChildren<T>() =>
			transform.Tree().Where(t => t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components).Where(c => !c.destroyed).OfType<T>().ToArray();

		/// <summary>Called on each component of a fresh clone, to drop state that belongs to the original.</summary>
		internal virtual void Cloned() { }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));
		public Transform root => parentT is null ? this : parentT.root;

		public Transform parent { get => parentT; set => SetParent(value); }
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		public Matrix4x4 localToWorldMatrix =>
			parentT is null ? Matrix4x4.TRS(localPosition, localRotation, localScale)
				: parentT.localToWorldMatrix * Matrix4x4.TRS(localPosition, localRotation, localScale);
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
		public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		public Vector3 position
		{
			get => parentT is null ? localPosition : parentT.localToWorldMatrix.MultiplyPoint(localPosition);
			set => localPosition = parentT is null ? value : parentT.worldToLocalMatrix.MultiplyPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT is null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position, Vector3.up);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so changing it calls neither OnEnable nor OnDisable, unlike
		/// Unity's enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine>();
		internal List<Routine> invokes = new List<Routine>();

		internal override void Cloned()
		{
			awoken = started = false;
			routines = new List<Routine>();
			invokes = new List<Routine>();
		}

		/// <summary>Runs to its first yield at once, then on from the frames that are due.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)Engine.Call(this, methodName), methodName);
		Coroutine StartCoroutine(IEnumerator e, string name)
		{
			if (e == null) return null;
			var r = new Routine { routine = e, name = name };
			routines.Add(r);
			Engine.Step(this, r);
			return new Coroutine();
		}

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			invokes.Add(new Routine { name = methodName, wake = Time.time + time, rate = repeatRate });
		public bool IsInvoking(string methodName) => invokes.Any(i => i.name == methodName);
		public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.name == methodName);
	}

	public class Coroutine { }

	internal class Routine
	{
		public IEnumerator routine;
		public string name;
		public float wake, rate;
		public int frame;
	}

	public class YieldInstruction { }

	/// <summary>Waits scaled game time.</summary>
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
