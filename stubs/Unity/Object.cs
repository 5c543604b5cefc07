// Stand-in for the Unity engine (part 1: objects, components and the transform hierarchy), for
// running the game outside Unity. The stand-in's world space is screen space, in pixels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>
		/// A destroyed object equals null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original) => Clone(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);
		public static void Destroy(Object obj) => Engine.Destroy(obj);

		/// <summary>
		/// Keeps the root of the object's tree across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			if (g is not null)
				g.transform.root.gameObject.keep = true;
		}

		/// <summary>
		/// The first component of that type (or implementing it) on an active live object.
		/// </summary>
		public static T FindObjectOfType<T>() where T : class
		{
			// T may be an interface here, unlike Unity, which constrains it to Object.
			foreach (var g in Engine.objects)
				if (g.activeInHierarchy)
					foreach (var c in g.components)
						if (c is T found)
							return found;
			return null;
		}

		/// <summary>
		/// Copies the whole tree of a GameObject (or of a component's GameObject) with its
		/// components; references into the tree point at the copies, and events start empty.
		/// Anything else (textures, assets) is copied field by field.
		/// </summary>
		static Object Clone(Object original)
		{
			if (original is null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null) {
				var copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(source, map);
			root.name = source.name + "(Clone)";
			foreach (var c in map.Values.OfType<Component>())
				if (c is not Transform)
					Remap(c, map);
			Engine.Refresh(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { active = source.active, tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.CopyFrom(source.transform);
			foreach (var c in source.components.Where(c => c is not Transform)) {
				// Copies every field, serialized or not, unlike Unity, whose Instantiate carries
				// over only serialized fields and leaves the rest at their initial values.
				var k = (Component)c.MemberwiseClone();
				k.go = copy;
				k.awoken = k.live = k.started = k.destroyed = false;
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (var child in source.transform.children) {
				var t = CopyTree(child.gameObject, map).transform;
				t.parentValue = copy.transform;
				copy.transform.children.Add(t);
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			object Map(object v) => v is Object o && map.TryGetValue(o, out var n) ? n : v;
			for (var t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					// A copied event here loses every listener, unlike Unity, which keeps the
					// persistent listeners set in the Inspector.
					if (v is UnityEventBase)
						f.SetValue(c, Activator.CreateInstance(v.GetType(), true));
					else if (v is Array array) {
						var a = (Array)array.Clone();
						for (int i = 0; i < a.Length; i++)
							a.SetValue(Map(a.GetValue(i)), i);
						f.SetValue(c, a);
					}
					else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
						var l = (IList)Activator.CreateInstance(v.GetType());
						foreach (var x in list)
							l.Add(Map(x));
						f.SetValue(c, l);
					}
					else
						f.SetValue(c, Map(v));
				}
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Every object gets a RectTransform here, unlike Unity, where a new GameObject has a
			// plain Transform.
			transform = new RectTransform { go = this };
			this.components.Add(transform);
			Engine.objects.Add(this);
			foreach (var t in components)
				AddComponent(t);
		}

		public RectTransform transform { get; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parentValue is null || transform.parentValue.gameObject.activeInHierarchy);

		/// <summary>
		/// OnEnable/OnDisable go down the tree as activeInHierarchy changes; Awake on first activation.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Refresh(this);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.Sync(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T found)
					return found;
			return default;
		}
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>
		/// Self first, then the children depth-first; inactive objects only when asked.
		/// </summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
				return default;
			var found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (var child in transform.children) {
				found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null)
					return found;
			}
			return default;
		}

		/// <summary>
		/// Calls the method of that name (with the value when it takes one) on each component.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy)
				return;
			// A message that no component answers is skipped silently here, unlike Unity, where
			// the default RequireReceiver option logs an error.
			foreach (var c in components.ToArray())
				Engine.Send(c, methodName, value);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, live, started;

		public GameObject gameObject => go;
		public RectTransform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get => enabledValue;
			set {
				if (enabledValue == value)
					return;
				enabledValue = value;
				Engine.Sync(this);
			}
		}
		public bool isActiveAndEnabled => enabledValue && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the first step at once, the rest in the frames that follow.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Call(o, "Awake");
			Engine.Call(o, "OnEnable");
			return o;
		}
	}

	/// <summary>
	/// Position is kept relative to the parent, without rotation or scale.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 eulerAngles { get; set; }

		public Vector3 position
		{
			get => parentValue is null ? localPosition : parentValue.position + localPosition;
			set => localPosition = parentValue is null ? value : value - parentValue.position;
		}
		public Transform parent { get => parentValue; set => SetParent(value); }
		public Transform root => parentValue is null ? this : parentValue.root;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			bool was = go.activeInHierarchy;
			var world = position;
			parentValue?.children.Remove(this);
			parentValue = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
				position = world;
			if (was != go.activeInHierarchy)
				Engine.Refresh(go);
		}

		/// <summary>
		/// A root gives 0 here and SetSiblingIndex leaves it alone, unlike Unity, where root
		/// objects keep an order in the scene.
		/// </summary>
		public int GetSiblingIndex() => parentValue?.children.IndexOf(this) ?? 0;

		public void SetSiblingIndex(int index)
		{
			if (parentValue is null)
				return;
			parentValue.children.Remove(this);
			parentValue.children.Insert(Math.Clamp(index, 0, parentValue.children.Count), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public void Rotate(Vector3 eulers)
		{
			// Adds the angles axis by axis, unlike Unity, which composes rotations, so a turn
			// about more than one axis can end elsewhere.
			float Wrap(float a) => (a % 360 + 360) % 360;
			var e = eulerAngles + eulers;
			eulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
		}

		internal virtual void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localScale = t.localScale;
			eulerAngles = t.eulerAngles;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get; set; }
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

		/// <summary>
		/// Lower-left, upper-left, upper-right, lower-right, on screen.
		/// </summary>
		public void GetWorldCorners(Vector3[] corners)
		{
			var p = position;
			float x0 = p.x - pivot.x * sizeDelta.x, y0 = p.y - pivot.y * sizeDelta.y;
			float x1 = x0 + sizeDelta.x, y1 = y0 + sizeDelta.y;
			corners[0] = new Vector3(x0, y0, p.z);
			corners[1] = new Vector3(x0, y1, p.z);
			corners[2] = new Vector3(x1, y1, p.z);
			corners[3] = new Vector3(x1, y0, p.z);
		}

		internal override void CopyFrom(Transform t)
		{
			base.CopyFrom(t);
			var r = (RectTransform)t;
			sizeDelta = r.sizeDelta;
			pivot = r.pivot;
			anchorMin = r.anchorMin;
			anchorMax = r.anchorMax;
			anchoredPosition = r.anchoredPosition;
		}
	}
}
