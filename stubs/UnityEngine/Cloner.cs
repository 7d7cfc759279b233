// Stands in for the Unity engine: the copying behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component)
				src = ((Component)original).gameObject;
			if ((object)src == null)
			{
				Object copy = original.CloneRaw();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> tree = new List<GameObject>();
			GameObject root = CloneTree(src, null, map, tree);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components)
				{
					if (!(c is Transform))
						Remap(c, map);
				}
			}
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			root.transform.localScale = src.transform.localScale;

			List<KeyValuePair<GameObject, bool>> before = new List<KeyValuePair<GameObject, bool>>();
			foreach (GameObject go in tree)
			{
				go.live = true;
				Engine.Register(go);
				before.Add(new KeyValuePair<GameObject, bool>(go, false));
			}
			Engine.ApplyActivation(before);
			return original is Component ? map[original] : root;
		}

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<GameObject> tree)
		{
			GameObject go = new GameObject(src.name, false);
			tree.Add(go);
			go.layer = src.layer;
			go.tag = src.tag;
			go.SetActiveSelfRaw(src.activeSelf);
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if ((object)parent != null)
			{
				t.parentTrans = parent.transform;
				parent.transform.children.Add(t);
			}
			map[src] = go;
			map[src.transform] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)c.CloneRaw();
				copy.go = go;
				copy.awoken = false;
				copy.started = false;
				copy.enabledSent = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, go, map, tree);
			return go;
		}

		// Points references into the source hierarchy at their copies; arrays and lists of objects are copied.
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			// Every instance field below the Unity base classes is remapped here, private ones
			// included, whereas Unity's Instantiate copies and remaps only serialized fields.
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					Type ft = f.FieldType;
					object value = f.GetValue(c);
					if (value == null)
						continue;
					if (typeof(Object).IsAssignableFrom(ft))
					{
						Object mapped;
						if (map.TryGetValue((Object)value, out mapped))
							f.SetValue(c, mapped);
					}
					else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
					{
						Array copy = (Array)((Array)value).Clone();
						for (int i = 0; i < copy.Length; i++)
							copy.SetValue(MapOne(copy.GetValue(i), map), i);
						f.SetValue(c, copy);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)
						&& typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
					{
						IList copy = (IList)Activator.CreateInstance(ft);
						foreach (object e in (IList)value)
							copy.Add(MapOne(e, map));
						f.SetValue(c, copy);
					}
				}
			}
		}

		static object MapOne(object e, Dictionary<Object, Object> map)
		{
			Object mapped;
			return e != null && map.TryGetValue((Object)e, out mapped) ? mapped : e;
		}
	}
}
