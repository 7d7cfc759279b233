// Stands in for the Unity engine: Resources, reading prefab files from <app folder>/Resources/<path>.txt.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

		public static Object Load(string path)
		{
			GameObject prefab;
			lock (cache)
			{
				if (cache.TryGetValue(path, out prefab) && !Object.IsNull(prefab))
					return prefab;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file))
				return null;
			int slash = path.LastIndexOf('/');
			prefab = PrefabFile.Build(path.Substring(slash + 1), File.ReadAllLines(file), 0, file);
			lock (cache)
				cache[path] = prefab;
			return prefab;
		}
	}

	// The prefab file format: one object a line, "child/path Component Component...", the root written ".". A
	// component may carry the serialized values of its fields: "TweenAlpha:duration=2:delay=0.5".
	static class PrefabFile
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		// Builds a prefab asset (not live) from lines[start..] up to the next "@" line.
		internal static GameObject Build(string name, string[] lines, int start, string source)
		{
			GameObject root = new GameObject(name, false);
			for (int i = start; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if (line.StartsWith("@"))
					break;
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				GameObject go = root;
				string path = parts[0] == "." ? "" : parts[0].StartsWith("./") ? parts[0].Substring(2) : parts[0];
				foreach (string segment in path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
				{
					Transform child = go.transform.Find(segment);
					if (child == null)
					{
						GameObject created = new GameObject(segment, false);
						created.transform.SetParent(go.transform, false);
						child = created.transform;
					}
					go = child.gameObject;
				}
				for (int k = 1; k < parts.Length; k++)
				{
					string[] spec = parts[k].Split(':');
					Type t = FindType(spec[0]);
					if (t == null)
						throw new InvalidDataException(source + ":" + (i + 1) + ": unknown component '" + spec[0] + "'");
					Component c = t == typeof(Transform) ? go.transform : go.AddComponent(t);
					for (int f = 1; f < spec.Length; f++)
					{
						string[] pair = spec[f].Split('=');
						System.Reflection.FieldInfo field = t.GetField(pair[0]);
						field.SetValue(c, Convert.ChangeType(pair[1], field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
					}
				}
			}
			return root;
		}

		static Type FindType(string name)
		{
			Type found;
			lock (types)
			{
				if (types.TryGetValue(name, out found))
					return found;
			}
			Type bySimpleName = null;
			foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try
				{
					all = asm.GetTypes();
				}
				catch (System.Reflection.ReflectionTypeLoadException e)
				{
					all = e.Types;
				}
				foreach (Type t in all)
				{
					if (t == null || t.IsAbstract || !typeof(Component).IsAssignableFrom(t))
						continue;
					if (t.FullName == name)
						found = t;
					else if (t.Name == name && bySimpleName == null)
						bySimpleName = t;
				}
				if (found != null)
					break;
			}
			found = found ?? bySimpleName;
			if (found != null)
			{
				lock (types)
					types[name] = found;
			}
			return found;
		}
	}
}
