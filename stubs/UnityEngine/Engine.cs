// Stands in for the Unity engine: the player loop on a virtual clock (not Unity API; the host drives it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances the clocks by this fixed step, whereas Unity measures the real time
		/// between frames.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
		static bool inFrame;
		static bool backPending;
		internal static bool backThisFrame;
		internal static string pendingLevel;
		internal static int wwwInFlight;

		public static bool IsQuit { get; internal set; }

		// Live root objects in creation order.
		public static IEnumerable<GameObject> Roots
		{
			get
			{
				List<GameObject> roots = new List<GameObject>();
				foreach (GameObject go in objects)
				{
					if (!go.destroyed && go.transform.parentTrans == null)
						roots.Add(go);
				}
				return roots;
			}
		}

		public static void PressBack()
		{
			backPending = true;
		}

		// Runs ceil(seconds / FrameTime) frames; while a WWW is in flight each frame also waits FrameTime of real time.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / (double)FrameTime - 1e-4);
			for (int i = 0; i < frames && !IsQuit; i++)
			{
				if (Volatile.Read(ref wwwInFlight) > 0)
					Thread.Sleep(TimeSpan.FromSeconds(FrameTime));
				Frame();
			}
		}

		public static void Frame()
		{
			if (inFrame)
				return;
			inFrame = true;
			try
			{
				Time.frameCount++;
				Time.deltaTime = FrameTime * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.unscaledDeltaTime = FrameTime;
				Time.realtimeSinceStartup += FrameTime;
				backThisFrame = backPending;
				backPending = false;
				if (pendingLevel != null)
					LoadPendingLevel();

				// A frame here calls only Start, Update and coroutines; unlike Unity, no
				// FixedUpdate or LateUpdate ever runs.
				List<Component> comps = new List<Component>();
				foreach (GameObject go in LiveObjects())
				{
					if (go.activeInHierarchy)
						comps.AddRange(go.components);
				}
				foreach (Component c in comps)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && Runs(mb) && mb.awoken && !mb.started)
					{
						mb.started = true;
						Call(mb, "Start", null, false);
					}
				}
				foreach (Component c in comps)
				{
					if (!Runs(c))
						continue;
					if (c is MonoBehaviour)
					{
						if (c.started)
							Call(c, "Update", null, false);
					}
				}
				StepCoroutines();
				ProcessDestroys();
			}
			finally
			{
				backThisFrame = false;
				inFrame = false;
			}
		}

		static bool Runs(Component c)
		{
			if (c.destroyed || !c.go.activeInHierarchy)
				return false;
			Behaviour b = c as Behaviour;
			return b == null || b.enabled;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> list = new List<GameObject>(objects.Count);
			foreach (GameObject go in objects)
			{
				if (!go.destroyed)
					list.Add(go);
			}
			return list;
		}

		// ---- messages ----

		static MethodInfo[] FindMethods(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			lock (methodCache)
			{
				if (methodCache.TryGetValue(key, out found))
					return found;
			}
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						list.Add(m);
				}
				if (list.Count > 0)
				{
					found = list.ToArray();
					break;
				}
			}
			lock (methodCache)
				methodCache[key] = found;
			return found;
		}

		// Calls a Unity message on a MonoBehaviour, any access level; an IEnumerator result runs as a coroutine.
		internal static void Call(Component c, string name, object value, bool hasValue)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			MethodInfo[] methods = FindMethods(c.GetType(), name);
			if (methods.Length == 0)
				return;
			MethodInfo chosen = null;
			if (hasValue && value != null)
			{
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
						chosen = m;
				}
			}
			if (chosen == null)
			{
				foreach (MethodInfo m in methods)
				{
					if (m.GetParameters().Length == 0)
						chosen = m;
				}
			}
			if (chosen == null)
				chosen = methods[0];
			ParameterInfo[] pars = chosen.GetParameters();
			object[] args = new object[0];
			if (pars.Length == 1)
			{
				object arg = value;
				if (arg == null && pars[0].ParameterType.IsValueType)
					arg = Activator.CreateInstance(pars[0].ParameterType);
				args = new object[] { arg };
			}
			try
			{
				object result = chosen.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
					StartCoroutine(mb, routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// ---- activation ----

		internal static List<KeyValuePair<GameObject, bool>> ActiveSnapshot(GameObject root)
		{
			List<KeyValuePair<GameObject, bool>> list = new List<KeyValuePair<GameObject, bool>>();
			AddSnapshot(root, list);
			return list;
		}

		static void AddSnapshot(GameObject go, List<KeyValuePair<GameObject, bool>> list)
		{
			list.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
			foreach (Transform child in go.transform.children)
				AddSnapshot(child.gameObject, list);
		}

		internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (KeyValuePair<GameObject, bool> pair in before)
			{
				GameObject go = pair.Key;
				if (!go.live || go.destroyed)
					continue;
				bool now = go.activeInHierarchy;
				if (now == pair.Value)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (now)
						Activate(c);
					else
						Deactivate(c);
				}
			}
		}

		internal static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || !mb.go.activeInHierarchy)
				return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null, false);
			}
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy)
				SendEnable(mb);
		}

		static void Deactivate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed)
				return;
			SendDisable(mb);
			StopCoroutines(mb);
		}

		internal static void SendEnable(Behaviour b)
		{
			if (b is MonoBehaviour && !b.enabledSent)
			{
				b.enabledSent = true;
				Call(b, "OnEnable", null, false);
			}
		}

		internal static void SendDisable(Behaviour b)
		{
			if (b is MonoBehaviour && b.enabledSent)
			{
				b.enabledSent = false;
				Call(b, "OnDisable", null, false);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.Step(true);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == owner)
					co.done = true;
			}
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
				co.Step(false);
			coroutines.RemoveAll(co => co.done);
		}

		// ---- destroy and level loading ----

		internal static void ScheduleDestroy(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			// Outside a frame the object is destroyed at once, whereas Unity always delays Destroy
			// until after the current Update loop.
			if (inFrame)
			{
				if (!pendingDestroy.Contains(obj))
					pendingDestroy.Add(obj);
			}
			else
				DestroyNow(obj);
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object obj in batch)
					DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			if (obj is GameObject)
				DestroyGameObject((GameObject)obj);
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component)
				DestroyComponent((Component)obj);
			else
				obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<KeyValuePair<GameObject, bool>> tree = ActiveSnapshot(go);
			if (go.live)
			{
				foreach (KeyValuePair<GameObject, bool> pair in tree)
				{
					if (!pair.Value)
						continue;
					foreach (Component c in pair.Key.components.ToArray())
					{
						if (c is MonoBehaviour && !c.destroyed)
							SendDisable((MonoBehaviour)c);
					}
				}
				foreach (KeyValuePair<GameObject, bool> pair in tree)
				{
					foreach (Component c in pair.Key.components.ToArray())
					{
						if (c is MonoBehaviour && c.awoken && !c.destroyed)
							Call(c, "OnDestroy", null, false);
					}
				}
			}
			Transform parent = go.transform.parentTrans;
			if (parent != null)
				parent.children.Remove(go.transform);
			go.transform.parentTrans = null;
			foreach (KeyValuePair<GameObject, bool> pair in tree)
			{
				pair.Key.destroyed = true;
				foreach (Component c in pair.Key.components)
					c.destroyed = true;
			}
			objects.RemoveAll(o => o.destroyed);
		}

		static void DestroyComponent(Component c)
		{
			if (c.go.live && c is MonoBehaviour)
			{
				MonoBehaviour mb = (MonoBehaviour)c;
				SendDisable(mb);
				if (mb.awoken)
					Call(mb, "OnDestroy", null, false);
			}
			c.go.components.Remove(c);
			c.destroyed = true;
		}

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			int index = Application.SetLoadedLevel(name);
			foreach (GameObject root in Roots)
			{
				if (!root.keepOnLoad)
					DestroyNow(root);
			}
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (!c.destroyed)
						Call(c, "OnLevelWasLoaded", index, true);
				}
			}
		}
	}
}
