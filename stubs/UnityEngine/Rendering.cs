// Stands in for the Unity engine: renderers, materials, shaders, meshes and textures (no drawing; just the data).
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
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}

		internal override void OnCloned()
		{
			colors = new Dictionary<string, Color>(colors);
			floats = new Dictionary<string, float>(floats);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}
	}

	public class Renderer : Component
	{
		static Material defaultMaterial;
		Material[] mats;
		bool instanced;

		public bool enabled = true;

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

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set
			{
				mats = new Material[] { value };
				instanced = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set
			{
				mats = (Material[])value.Clone();
				instanced = false;
			}
		}

		// The renderer's own copy of its materials, made on first use.
		public Material material
		{
			get
			{
				Instance();
				return mats.Length > 0 ? mats[0] : null;
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])mats.Clone();
			}
			set { sharedMaterials = value; }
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

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;

		public Mesh sharedMesh
		{
			get { return mesh; }
			set { mesh = value; }
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture
	{
		bool created;

		public int depth;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public bool Create()
		{
			created = true;
			return true;
		}

		public void Release()
		{
			created = false;
		}
	}
}
