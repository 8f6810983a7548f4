// Stand-in for the Unity engine's player loop: life cycle messages, coroutines, destroy and the host surface (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the start and the tests drive the engine stand-in with.</summary>
	public static class Host
	{
		/// <summary>Every level load asked for (LoadLevelAsync, LoadLevelAdditive), in order.</summary>
		public static readonly List<string> LevelLoads = new List<string>();
		/// <summary>Every URL given to Application.OpenURL.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Exceptions thrown by game code inside messages or coroutines (also logged).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Runs one whole frame.</summary>
		public static void Frame(float deltaTime = 1f / 60f) { Engine.Frame(deltaTime); }

		/// <summary>Sends OnApplicationPause(paused) (and OnApplicationFocus(!paused)) to every active component.</summary>
		public static void Pause(bool paused)
		{
			if (paused) { Engine.Broadcast("OnApplicationPause", true); Engine.Broadcast("OnApplicationFocus", false); }
			else { Engine.Broadcast("OnApplicationFocus", true); Engine.Broadcast("OnApplicationPause", false); }
		}

		/// <summary>Sends OnApplicationQuit to every active component.</summary>
		public static void Quit() { Engine.Broadcast("OnApplicationQuit", null); }

		/// <summary>The touches Input reports from now on (none: no touch).</summary>
		public static void SetTouches(params Touch[] touches) { Input.current = touches ?? new Touch[0]; }

		/// <summary>Makes the named level the loaded one (as if the app had started in it).</summary>
		public static void SetLoadedLevel(string levelName) { Application.level = levelName; }

		/// <summary>Destroys every object at once and resets time, the loaded level, touches and the records.</summary>
		public static void Reset()
		{
			foreach (GameObject g in Engine.objects.ToArray())
				if (g.transform.parent == null) Engine.DestroyNow(g);
			Engine.objects.Clear();
			Engine.destroyQueue.Clear();
			Engine.coroutines.Clear();
			Engine.fixedTime = 0f;
			Application.level = "";
			Application.loads.Clear();
			Time.Reset();
			Input.current = new Touch[0];
			LevelLoads.Clear();
			OpenedUrls.Clear();
			Errors.Clear();
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int steppedFrame = -1;
		internal bool done;
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static float fixedTime;
		static readonly Dictionary<(Type, string), Receiver> receivers = new Dictionary<(Type, string), Receiver>();

		// ---- frame ----

		internal static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			Application.UpdateLoads();
			List<Component> all = LiveComponents();
			foreach (Component c in all)
				if (c.live && !c.started && c is MonoBehaviour) { c.started = true; Send(c, "Start", null, false); }
			foreach (Component c in all)
				if (c.live) c.Tick(Time.deltaTime);
			// The step is capped at a third of a second, which matches Unity's default maximum
			// allowed timestep, but here the cap can't be changed. For example, with a fixed step
			// of 0.02 s, a 1 s frame adds only 0.333 s and runs FixedUpdate 16 times, leaving
			// about 0.013 s for the next frame.
			fixedTime += Math.Min(Time.deltaTime, 1f / 3f);
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				foreach (Component c in all)
					if (c.live && c.started) Send(c, "FixedUpdate", null, false);
			}
			foreach (Component c in all)
				if (c.live && c.started) Send(c, "Update", null, false);
			RunCoroutines();
			foreach (Component c in all)
				if (c.live && c.started) Send(c, "LateUpdate", null, false);
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static List<Component> LiveComponents()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (c.live) list.Add(c);
			return list;
		}

		internal static void Broadcast(string message, object value)
		{
			foreach (Component c in LiveComponents())
				if (c.live) Send(c, message, value, value != null);
		}

		// ---- life cycle ----

		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.go == null) return;
			if (!c.awoken && c.go.activeInHierarchy)
			{
				c.awoken = true;
				Send(c, "Awake", null, false);
			}
			bool shouldLive = c.awoken && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
			if (shouldLive && !c.live)
			{
				c.live = true;
				c.Enabled();
				Send(c, "OnEnable", null, false);
			}
			else if (!shouldLive && c.live)
			{
				c.live = false;
				Send(c, "OnDisable", null, false);
			}
			if (!c.go.activeInHierarchy && c is MonoBehaviour m) StopCoroutines(m);
		}

		internal static void RefreshTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Refresh(c);
			foreach (Transform child in g.transform.children.ToArray()) RefreshTree(child.gameObject);
		}

		// ---- messages ----

		// The methods a message reaches on a type (the most derived one declaring the name): the first
		// without a parameter and the first with one; null when there is none.
		sealed class Receiver
		{
			internal MethodInfo none, one;
			internal Type param;
		}

		static Receiver Find(Type type, string name)
		{
			if (receivers.TryGetValue((type, name), out Receiver found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					found ??= new Receiver();
					if (ps.Length == 0) found.none ??= m;
					else if (found.one == null) { found.one = m; found.param = ps[0].ParameterType; }
				}
			receivers[(type, name)] = found;
			return found;
		}

		// Calls the named method on c, the one that takes the value when there is one; true when c has it.
		internal static bool Send(Component c, string name, object value, bool hasValue)
		{
			Receiver r = Find(c.GetType(), name);
			if (r == null) return false;
			MethodInfo m = hasValue ? r.one ?? r.none : r.none ?? r.one;
			object[] args = m == r.one ? new object[] { value == null && r.param.IsValueType ? Activator.CreateInstance(r.param) : value } : null;
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		internal static void SendMessage(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (g == null || !g.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in g.components.ToArray())
				if (!c.destroyed && Send(c, name, value, hasValue)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner)
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (co.steppedFrame == Time.frameCount || !Ready(co)) continue;
				Step(co);
			}
		}

		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if (w == null) return true;
			if (w is Coroutine c) return c.done;
			if (w is AsyncOperation a) return a.isDone;
			if (w is WWW www) return www.isDone;
			// A yielded object of any type other than these three resumes the coroutine on the
			// next frame. Unity instead honours waits such as WaitForSeconds for their full time.
			return true;
		}

		static void Step(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			co.wait = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.stack.Clear(); break; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		// ---- destroy ----

		internal static void Destroy(Object obj)
		{
			// Destroying a Transform is silently ignored here, whereas Unity logs an error saying
			// a Transform can't be destroyed.
			if ((object)obj == null || obj.destroyed || obj is Transform || destroyQueue.Contains(obj)) return;
			destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject g)
			{
				DestroyTree(g);
				g.transform.SetParentRaw(null);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in g.components.ToArray()) DestroyComponent(c);
			g.destroyed = true;
			objects.Remove(g);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c.live) { c.live = false; Send(c, "OnDisable", null, false); }
			if (c.awoken) Send(c, "OnDestroy", null, false);
			c.destroyed = true;
			if (c is MonoBehaviour m) StopCoroutines(m);
		}

		// ---- instantiate ----

		internal static T Clone<T>(T original) where T : Object
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return (T)copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject root = CopyTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			foreach ((Component from, Component to) in pairs) Serialization.Copy(from, to, map);
			RefreshTree(root);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject n = new GameObject(g.name);
			n.tag = g.tag;
			n.layer = g.layer;
			n.SetActiveRaw(g.activeSelf);
			map[g] = n;
			map[g.transform] = n.transform;
			n.transform.SetParentRaw(parent);
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localRotation = g.transform.localRotation;
			n.transform.localScale = g.transform.localScale;
			foreach (Component c in g.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = n.Add(c.GetType(), false);
				map[c] = nc;
				pairs.Add((c, nc));
			}
			foreach (Transform child in g.transform.children) CopyTree(child.gameObject, n.transform, map, pairs);
			return n;
		}
	}
}
