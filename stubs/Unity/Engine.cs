// Stand-in for the Unity engine (part 2: the player loop, messages, coroutines, scene loading and
// time), for running the game outside Unity. Engine is the stand-in's own API for player/ and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static List<Component> built;	// components waiting for Awake while a scene builder runs
		static string pendingScene;

		public static string SceneName { get; private set; }
		public static IEnumerable<GameObject> Objects => objects.ToArray();
		public static bool Busy => pendingScene != null || coroutines.Count > 0 || starts.Any(m => m.live && !m.started);

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		/// <summary>
		/// Runs the [RuntimeInitializeOnLoadMethod] methods and loads the scene at once.
		/// </summary>
		public static void Boot(string scene)
		{
			RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
			LoadNow(scene);
		}

		public static void Frame()
		{
			Time.frameCount++;
			foreach (var m in starts.ToArray()) {
				if (m.destroyed)
					starts.Remove(m);
				else if (m.live && !m.started) {
					starts.Remove(m);
					m.started = true;
					if (Call(m, "Start") is IEnumerator routine)
						StartCoroutine(m, routine);
				}
			}
			foreach (var g in objects.ToArray())
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour m && m.started && m.live)
						Call(m, "Update");
			StepCoroutines(false);
			StepCoroutines(true);
			if (pendingScene != null)
				LoadNow(pendingScene);
		}

		public static void RunUntilIdle(float max_seconds)
		{
			for (int i = Frames(max_seconds); i > 0 && Busy; i--)
				Frame();
		}

		public static void Run(float seconds)
		{
			for (int i = Frames(seconds); i > 0; i--)
				Frame();
		}

		static int Frames(float seconds) => (int)Math.Ceiling(seconds / FrameStep - 0.001);

		public static void Reset()
		{
			foreach (var g in objects) {
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			coroutines.Clear();
			starts.Clear();
			built = null;
			pendingScene = null;
			SceneName = null;
			Time.frameCount = 0;
		}

		/// <summary>
		/// OnApplicationQuit to every live component that has come alive.
		/// </summary>
		public static void Quit()
		{
			foreach (var g in objects.ToArray())
				foreach (var c in g.components.ToArray())
					if (c.awoken && !c.destroyed)
						Call(c, "OnApplicationQuit");
		}

		// ---- scenes

		internal static void RequestLoad(string name) => pendingScene = name;

		/// <summary>
		/// Destroys the roots not kept by DontDestroyOnLoad, runs the builder, then wakes what it made.
		/// </summary>
		static void LoadNow(string name)
		{
			pendingScene = null;
			if (!scenes.TryGetValue(name, out var build)) {
				Debug.LogError("Scene '" + name + "' is not registered.");
				return;
			}
			foreach (var g in objects.Where(g => g.transform.parentValue is null && !g.keep).ToArray())
				DestroyObject(g);
			SceneName = name;
			built = new List<Component>();
			try {
				build();
			}
			catch {
				built = null;
				throw;
			}
			var list = built;
			built = null;
			foreach (var c in list)
				Sync(c);
		}

		static void RunInitializers(RuntimeInitializeLoadType when)
		{
			foreach (var a in GameAssemblies()) {
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (var t in types.Where(t => !t.ContainsGenericParameters))
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is { } at && at.loadType == when && m.GetParameters().Length == 0)
							Invoke(m, null, null);
			}
		}

		/// <summary>
		/// The loaded assemblies that build on this one, and those they reference (so the game is
		/// found even before player/ has touched one of its types).
		/// </summary>
		static List<Assembly> GameAssemblies()
		{
			var mine = typeof(Engine).Assembly;
			var seen = new HashSet<string>();
			var found = new List<Assembly>();
			var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			while (queue.Count > 0) {
				var a = queue.Dequeue();
				if (!seen.Add(a.FullName) || (a != mine && !a.GetReferencedAssemblies().Any(n => n.Name == mine.GetName().Name)))
					continue;
				found.Add(a);
				foreach (var n in a.GetReferencedAssemblies()) {
					try { queue.Enqueue(Assembly.Load(n)); }
					catch (Exception) { }
				}
			}
			return found;
		}

		// ---- life of components

		/// <summary>
		/// Brings a component in line with its object's state: Awake on first activation, then
		/// OnEnable/OnDisable as it comes and goes. While a scene is built it waits for the end.
		/// </summary>
		internal static void Sync(Component c)
		{
			if (c.destroyed || c is Transform)
				return;
			if (built != null) {
				if (!built.Contains(c))
					built.Add(c);
				return;
			}
			var go = c.gameObject;
			if (go.activeInHierarchy && !c.awoken) {
				c.awoken = true;
				Call(c, "Awake");
			}
			bool on = !c.destroyed && c.awoken && go.activeInHierarchy && (c is not Behaviour b || b.enabled);
			if (on && !c.live) {
				c.live = true;
				if (c is MonoBehaviour m && !m.started && !starts.Contains(m))
					starts.Add(m);
				Call(c, "OnEnable");
			}
			else if (!on && c.live) {
				c.live = false;
				Call(c, "OnDisable");
			}
			if (!go.activeInHierarchy && c is MonoBehaviour owner)
				StopCoroutines(owner);
		}

		internal static void Refresh(GameObject g)
		{
			foreach (var c in g.components.ToArray())
				Sync(c);
			foreach (var t in g.transform.children.ToArray())
				Refresh(t.gameObject);
		}

		internal static void Destroy(Object obj)
		{
			if (obj is null || obj.destroyed)
				return;
			if (obj is GameObject g)
				DestroyObject(g);
			else if (obj is Transform t)
				DestroyObject(t.gameObject);
			else if (obj is Component c) {
				Kill(c);
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyObject(GameObject g)
		{
			if (g.destroyed)
				return;
			var tree = Tree(g).ToList();
			foreach (var c in tree.SelectMany(o => o.components).ToArray())
				if (c.live) {
					c.live = false;
					Call(c, "OnDisable");
				}
			g.transform.parentValue?.children.Remove(g.transform);
			foreach (var o in tree) {
				o.destroyed = true;
				objects.Remove(o);
			}
			foreach (var c in tree.SelectMany(o => o.components).ToArray())
				Kill(c);
		}

		static void Kill(Component c)
		{
			if (c.destroyed)
				return;
			if (c.live) {
				c.live = false;
				Call(c, "OnDisable");
			}
			c.destroyed = true;
			if (c is MonoBehaviour m)
				StopCoroutines(m);
			if (c.awoken)
				Call(c, "OnDestroy");
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (var t in g.transform.children.ToArray())
				foreach (var o in Tree(t.gameObject))
					yield return o;
		}

		/// <summary>
		/// Live objects, roots in creation order, each tree depth-first: the order of drawing.
		/// </summary>
		internal static IEnumerable<GameObject> InHierarchyOrder() =>
			objects.ToArray().Where(g => g.transform.parentValue is null).SelectMany(Tree);

		// ---- messages

		/// <summary>
		/// The method of that name and number of parameters, any visibility, on the most derived
		/// type that declares one.
		/// </summary>
		static MethodInfo Find(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name, parameters), out var m))
				return m;
			for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters && !x.ContainsGenericParameters);
			return methods[(type, name, parameters)] = m;
		}

		internal static object Call(object target, string message)
		{
			var m = Find(target.GetType(), message, 0);
			return m == null ? null : Invoke(m, target, null);
		}

		internal static void Send(Component c, string message, object value)
		{
			var m = Find(c.GetType(), message, 1);
			if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				Invoke(m, c, new[] { value });
			else if ((m = Find(c.GetType(), message, 0)) != null)
				Invoke(m, c, null);
		}

		/// <summary>
		/// An exception in a message is logged, as the engine does, and the loop goes on.
		/// </summary>
		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try {
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToArray())
				Stop(co);
		}

		static void Stop(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		/// <summary>
		/// Runs the coroutine to its next yield and notes what it waits for. A nested IEnumerator
		/// becomes a child coroutine.
		/// </summary>
		static void Step(Coroutine co)
		{
			bool more;
			try {
				more = co.routine.MoveNext();
			}
			catch (Exception e) {
				Debug.LogError(e);
				more = false;
			}
			if (co.done)
				return;
			if (!more) {
				Stop(co);
				// Whoever waited on it goes on in the same frame.
				foreach (var parent in coroutines.Where(p => p.wait == co && p.frame < Time.frameCount).ToArray())
					if (!parent.done)
						Step(parent);
				return;
			}
			object wait = co.routine.Current;
			co.frame = Time.frameCount;
			if (wait is WaitForSeconds s)
				co.until = Time.time + s.seconds;
			else if (wait is IEnumerator nested && wait is not CustomYieldInstruction)
				wait = StartCoroutine(co.owner, nested);
			co.wait = wait;
		}

		static bool Ready(Coroutine co)
		{
			if (co.frame >= Time.frameCount)
				return false;
			switch (co.wait) {
			case WaitForEndOfFrame _: return false;
			case WaitForSeconds _: return Time.time + 0.0001f >= co.until;
			case Coroutine c: return c.done;
			case AsyncOperation a: return a.isDone;
			case CustomYieldInstruction y: return !y.keepWaiting;
			default: return true;
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray()) {
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					Stop(co);
				else if (endOfFrame ? co.wait is WaitForEndOfFrame : Ready(co))
					Step(co);
			}
		}
	}

	public static class Time
	{
		public static int frameCount { get; internal set; }
		public static float time => frameCount * Engine.FrameStep;
		public static float realtimeSinceStartup => time;
		public static float deltaTime => Engine.FrameStep;
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		// Requests and unloads are done at once here.
		internal AsyncOperation() { }
		public bool isDone => true;
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
	}
}
