// Stand-in for the Unity engine (UnityEngine): the player loop. It calls the message methods by name,
// runs coroutines and Invokes, swaps scenes, and lets the host run frames and press keys, the mouse
// or a touch for one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal int readyFrame;
		internal float readyTime;
		internal Coroutine waitFor;
	}

	public static class Engine
	{
		internal sealed class Invocation
		{
			internal readonly MonoBehaviour owner;
			internal readonly string method;
			internal readonly float rate;
			internal float time;
			internal Invocation(MonoBehaviour owner, string method, float delay, float rate)
			{
				this.owner = owner;
				this.method = method;
				this.rate = rate;
				time = Time.time + delay;
			}
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building, mouseDown, mouseUp;
		static KeyCode key;
		static Vector3 mouse;
		static GameObject touched;
		internal static int activeScene = -1, pendingScene = -1;

		/// <summary>Set by Application.Quit.</summary>
		public static bool HasQuit { get; internal set; }

		/// <summary>Every live object, in creation order.</summary>
		public static GameObject[] Objects { get { return objects.ToArray(); } }

		public static void RegisterScene(int buildIndex, Action builder) { scenes[buildIndex] = builder; }

		/// <summary>Loads a scene at once, as the player does at start.</summary>
		public static void LoadScene(int buildIndex)
		{
			pendingScene = -1;
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.keep) Destroy(g);
			activeScene = buildIndex;
			building = true;
			try { scenes[buildIndex](); }
			finally { building = false; }
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (!m.awoken && m.gameObject.activeInHierarchy) Awaken(m);
			SceneManager.Loaded(buildIndex);
		}

		public static void PressKey(KeyCode keyCode) { key = keyCode; }
		public static void Mouse(bool down, Vector3 screenPosition) { mouseDown = down; mouseUp = !down; mouse = screenPosition; }
		public static void Touch(GameObject target) { touched = target; }

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Frame(float seconds)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = seconds;
			// A long frame keeps its full length here, while Unity caps Time.deltaTime at
			// Time.maximumDeltaTime.
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.keyUp = key;
			Input.mouseDown = mouseDown;
			Input.mouseUp = mouseUp;
			Input.mousePosition = mouse;
			GameObject tap = touched;
			key = KeyCode.None;
			mouseDown = mouseUp = false;
			touched = null;

			foreach (MonoBehaviour m in behaviours.ToArray())
				if (!m.started && m.awoken && m.enabled && m.gameObject.activeInHierarchy)
				{
					m.started = true;
					Send(m, "Start");
				}
			Physics2D.Step(Time.deltaTime);
			// The tapped object gets OnMouseDown whether or not it has a collider or lies under
			// the pointer, while Unity sends it only to the collider hit under the mouse.
			if (tap != null && tap.activeInHierarchy) tap.SendMessage("OnMouseDown", null);
			// Only Update is sent in this pass, and no LateUpdate pass follows it, while Unity
			// calls LateUpdate after every Update.
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.started && m.enabled && m.gameObject.activeInHierarchy) Send(m, "Update");
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner == null) invokes.Remove(i);
				else if (Time.time >= i.time && i.owner.gameObject.activeInHierarchy && invokes.Contains(i))
				{
					if (i.rate > 0) i.time += i.rate;
					else invokes.Remove(i);
					Send(i.owner, i.method);
				}
			}
			RunCoroutines(false);
			RunCoroutines(true);
			Input.keyUp = KeyCode.None;
			Input.mouseDown = Input.mouseUp = false;
			if (pendingScene >= 0) LoadScene(pendingScene);
		}

		/// <summary>Calls a message method by name, declared by the class or a base class, of any access.</summary>
		public static void Send(MonoBehaviour target, string name, params object[] args)
		{
			string id = target.GetType().FullName + "." + name + "/" + args.Length;
			if (!methods.TryGetValue(id, out MethodInfo method))
			{
				for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= args.Length && (method == null || m.GetParameters().Length > 0)) method = m;
				methods[id] = method;
			}
			if (method == null) return;
			// A message sent with an argument also reaches a method that takes none.
			try { method.Invoke(target, method.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogError(target.GetType().Name + "." + name + ": " + e.InnerException); }
		}

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour m)) return;
			behaviours.Add(m);
			if (!building && c.gameObject.activeInHierarchy) Awaken(m);
		}

		static void Awaken(MonoBehaviour m)
		{
			m.awoken = true;
			Send(m, "Awake");
			if (m.enabled && m.gameObject.activeInHierarchy) Send(m, "OnEnable");
		}

		/// <summary>OnEnable or OnDisable for the objects whose activeInHierarchy changed.</summary>
		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (now == was) return;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour m) || m.destroyed) continue;
				if (now && !m.awoken && !building) Awaken(m);
				else if (m.awoken && m.enabled)
				{
					if (!now) StopCoroutines(m);
					Send(m, now ? "OnEnable" : "OnDisable");
				}
			}
			foreach (Transform child in g.transform.Children())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, was);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour m && m.awoken && m.gameObject.activeInHierarchy)
				Send(m, m.enabled ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object obj)
		{
			// This removes the object at once, inside the call, while Unity's Object.Destroy
			// defers destruction until after the current Update loop, so there the object stays
			// usable until then.
			if (obj == null) return;
			if (obj is GameObject g)
			{
				if (g.activeInHierarchy) g.SetActive(false);
				foreach (Transform child in g.transform.Children()) Destroy(child.gameObject);
				g.transform.Detach();
				foreach (Component c in g.components) Forget(c);
				objects.Remove(g);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour m && m.awoken && m.enabled && m.gameObject.activeInHierarchy) Send(m, "OnDisable");
				c.gameObject.components.Remove(c);
				Forget(c);
			}
			obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour m)
			{
				if (m.awoken) Send(m, "OnDestroy");
				behaviours.Remove(m);
				StopCoroutines(m);
				invokes.RemoveAll(i => ReferenceEquals(i.owner, m));
			}
		}

		/// <summary>Every live component of that type on an active object.</summary>
		internal static List<T> Active<T>()
		{
			List<T> found = new List<T>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T t) found.Add(t);
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutine(Coroutine c)
		{
			if (c == null) return;
			c.done = true;
			c.stack.Clear();
			coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (ReferenceEquals(c.owner, owner)) StopCoroutine(c);
		}

		/// <summary>Runs the coroutine up to its next wait: null or a plain value waits a frame.</summary>
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0)
				{
					StopCoroutine(c);
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(c.owner.GetType().Name + " coroutine: " + e);
					StopCoroutine(c);
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object current = top.Current;
				c.readyFrame = Time.frameCount + 1;
				c.readyTime = 0;
				c.waitFor = null;
				c.endOfFrame = current is WaitForEndOfFrame;
				if (current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				if (current is Coroutine other)
				{
					if (other.done) continue;
					c.waitFor = other;
				}
				if (current is WaitForSeconds wait) c.readyTime = Time.time + wait.seconds;
				if (c.endOfFrame) c.readyFrame = Time.frameCount;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) StopCoroutine(c);
				else if (c.endOfFrame == endOfFrame && Time.frameCount >= c.readyFrame && Time.time >= c.readyTime && (c.waitFor == null || c.waitFor.done))
					Step(c);
			}
		}
	}
}
