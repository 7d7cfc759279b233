// Stands in for the Unity engine: UnityEngine.Object (names, instance ids, Instantiate, Destroy, Unity's fake null).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int instanceId = NextId();
		internal bool destroyed;
		string objName = "";

		internal static int NextId()
		{
			return Interlocked.Increment(ref lastId);
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return objName;
		}

		internal virtual void SetName(string value)
		{
			objName = value;
		}

		// A field-by-field copy with its own instance id; OnCloned lets a type copy its own containers.
		internal Object CloneRaw()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = NextId();
			copy.OnCloned();
			return copy;
		}

		internal virtual void OnCloned()
		{
		}

		internal static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return IsNull(this);
			Object o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original);
		}

		public static void Destroy(Object obj)
		{
			Engine.ScheduleDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (IsNull(go) && target is Component)
				go = ((Component)target).gameObject;
			// A target below the top of its hierarchy marks its whole root to be kept here. Unity
			// applies DontDestroyOnLoad only to root GameObjects and to components on them, and
			// for any other target it logs a warning and keeps nothing.
			if (!IsNull(go))
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (go is T)
					found.Add(go as T);
				foreach (Component c in go.components)
				{
					if (c is T)
						found.Add(c as T);
				}
			}
			return found.ToArray();
		}
	}
}
