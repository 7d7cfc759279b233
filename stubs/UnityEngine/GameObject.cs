// Stands in for the Unity engine: UnityEngine.GameObject (components, activation, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool live;
		internal bool keepOnLoad;
		bool activeSelfValue = true;
		Transform trans;

		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here and by CompareTag; Unity rejects a tag that is not defined
		/// in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool live)
		{
			this.name = name;
			trans = new Transform();
			trans.go = this;
			components.Add(trans);
			this.live = live;
			if (live)
				Engine.Register(this);
		}

		public Transform transform
		{
			get { return trans; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfValue)
					return false;
				Transform p = trans.parentTrans;
				return p == null || p.go.activeInHierarchy;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			List<KeyValuePair<GameObject, bool>> before = Engine.ActiveSnapshot(this);
			activeSelfValue = value;
			Engine.ApplyActivation(before);
		}

		public void SetActiveRecursively(bool state)
		{
			List<KeyValuePair<GameObject, bool>> before = Engine.ActiveSnapshot(this);
			SetActiveSelfDeep(this, state);
			Engine.ApplyActivation(before);
		}

		static void SetActiveSelfDeep(GameObject go, bool state)
		{
			go.activeSelfValue = state;
			foreach (Transform child in go.trans.children)
				SetActiveSelfDeep(child.go, state);
		}

		internal void SetActiveSelfRaw(bool value)
		{
			activeSelfValue = value;
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
					return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
					list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in trans.children.ToArray())
			{
				found = child.go.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.trans.children.ToArray())
				CollectInChildren(child.go, includeInactive, list);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
				return trans;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (live && activeInHierarchy)
				Engine.Activate(c);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			// Unity by default logs an error when no component takes the message; this stub stays
			// silent.
			if (!live || !activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
			{
				if (!c.destroyed)
					Engine.Call(c, methodName, value, true);
			}
		}
	}
}
