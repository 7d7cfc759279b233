// Stands in for the Unity engine: renderers, materials, shaders and textures (no drawing; just the data).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		Shader()
		{
		}

		// One shader per name.
		public static Shader Find(string name)
		{
			lock (shaders)
			{
				Shader s;
				// Unity's Shader.Find gives null for a name with no shader; this stub makes and
				// keeps a shader for any name, so the lookup never fails.
				if (!shaders.TryGetValue(name, out s))
				{
					s = new Shader();
					s.name = name;
					shaders[name] = s;
				}
				return s;
			}
		}
	}

	public class Material : Object
	{
		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
		}
	}

	public class Renderer : Component
	{
		static Material defaultMaterial;
		Material[] mats;
		bool instanced;

		public Renderer()
		{
			if (defaultMaterial == null)
			{
				defaultMaterial = new Material(Shader.Find("Diffuse"));
				defaultMaterial.name = "Default-Material";
			}
			mats = new Material[] { defaultMaterial };
		}

		internal override void OnCloned()
		{
			mats = (Material[])mats.Clone();
			instanced = false;
		}

		// The renderer's own copy of its materials, made on first use.
		public Material material
		{
			get
			{
				Instance();
				return mats.Length > 0 ? mats[0] : null;
			}
		}

		void Instance()
		{
			if (instanced)
				return;
			instanced = true;
			for (int i = 0; i < mats.Length; i++)
			{
				if (mats[i] != null)
				{
					Material m = new Material(mats[i]);
					m.name = mats[i].name + " (Instance)";
					mats[i] = m;
				}
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Texture : Object
	{
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// This stub ignores width, height and depth, while Unity's RenderTexture keeps them as its
		/// width, height and depth.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
		}
	}
}
