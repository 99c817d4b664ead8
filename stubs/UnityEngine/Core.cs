// Stand-in for the Unity engine's objects, scenes and frame (not Unity's code): only what the scripts
// call, and what the host needs to build the scenes and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>As in Unity, a destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Only GameObjects can be copied here; a component passed in fails the cast, whereas Unity
		/// also instantiates components.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Copy((GameObject)original);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.Copy((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) => Engine.doomed.Add(obj);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();

		/// <summary>This object and all below it.</summary>
		public IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public AudioSource audio => gameObject.audio;
		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Unity's log, not the screen: it goes to standard error.</summary>
		public static void print(object message) => Console.Error.WriteLine(message);
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Quaternion local = Quaternion.identity;
		public Vector3 localPosition;

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public Quaternion localRotation { get => local; set => local = value.normalized; }

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 localEulerAngles { get => local.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 up => rotation * new Vector3(0, 1, 0);
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public Vector3 right => rotation * new Vector3(1, 0, 0);
		public void Rotate(float x, float y, float z) => localRotation = local * Quaternion.Euler(x, y, z);
	}

	/// <summary>What the Unity player does: scenes by name, and the frame with its messages.</summary>
	public static class Engine
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string pending;

		public static string scene { get; private set; }
		public static IReadOnlyList<GameObject> sceneObjects => objects;

		public static void Register(string name, Action build) => builders[name] = build;

		public static void Load(string name)
		{
			foreach (GameObject g in objects)
				g.destroyed = true;
			objects.Clear();
			doomed.Clear();
			pending = null;
			scene = name;
			builders[name]();
		}

		/// <summary>Keeps a built object out of the scene: it gets no messages.</summary>
		public static void MakePrefab(GameObject prefab)
		{
			foreach (GameObject g in prefab.Tree())
				objects.Remove(g);
		}

		public static void Frame()
		{
			for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0;)
			{
				fresh.ForEach(b => b.started = true);
				Send(fresh, "Main");
				Send(fresh, "Start");
			}
			if (Time.timeScale != 0)
			{
				// FixedUpdate runs exactly once per frame with deltaTime at timeScale/30, and
				// Awake is never sent; Unity instead runs as many fixed steps as elapsed time
				// needs and calls Awake on new scripts.
				Send(Behaviours(), "FixedUpdate");
				Physics.Step();
			}
			Send(Behaviours(), "Update");
			GUI.Begin();
			Send(Behaviours(), "OnGUI");
			// Only destroyed GameObjects are removed, so Destroy on a component does nothing here,
			// while Unity would remove that component.
			foreach (GameObject g in doomed.OfType<GameObject>().SelectMany(d => d.Tree()).ToList())
			{
				g.destroyed = true;
				objects.Remove(g);
				g.transform.parent = null;
			}
			doomed.Clear();
			if (pending != null)
				Load(pending);
		}

		static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		/// <summary>Calls the message by name, as Unity does, on each component that has it.</summary>
		internal static void Send(IEnumerable<Component> to, string message, params object[] args)
		{
			foreach (Component c in to.ToList())
			{
				if (!methods.TryGetValue((c.GetType(), message), out MethodInfo m))
					methods[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// An exception in one script's message escapes and ends the frame, while Unity
				// logs it and goes on to the remaining scripts.
				try { m?.Invoke(c, args); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}

		/// <summary>Instantiate's copy: references into the original point to the copy's own parts.</summary>
		internal static GameObject Copy(GameObject original)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = Clone(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object part))
							f.SetValue(c, part);
			return root;
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(original.name) { tag = original.tag };
			map[original] = g;
			map[original.transform] = g.transform;
			g.transform.parent = parent;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component copy = c.Clone();
				copy.gameObject = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children.ToList())
				Clone(child.gameObject, g.transform, map);
			return g;
		}
	}
}
