using UnityEngine;

namespace jalriNor.Legion.UI
{
	/// <summary>
	/// One prefab (UIPrefab/&lt;name&gt;) of a state, instantiated under the UI root when the holder is made.
	/// </summary>
	public class NGUICompHolder
	{
		public GameObject go;
		public string prefabName;
		protected Vector2 relativeOffset;
		protected Vector2 relativeSize;
		internal AbsNGUIState state;

		public NGUICompHolder(string prefabName)
		{
			this.prefabName = prefabName;
			go = Object.Instantiate(Resources.Load("UIPrefab/" + prefabName)) as GameObject;
			go.name = prefabName;
			go.transform.parent = NGUIManager.Instance.nguiRootHolder.GetRootTransform();
		}

		public NGUICompHolder(string prefabName, Vector2 relativeOffset, Vector2 relativeSize)
			: this(prefabName)
		{
			this.relativeOffset = relativeOffset;
			this.relativeSize = relativeSize;
			UIAnchor anchor = go.GetComponent<UIAnchor>();
			if (anchor != null)
			{
				anchor.relativeOffset = relativeOffset;
			}
			UIStretch stretch = go.GetComponent<UIStretch>();
			if (stretch != null)
			{
				stretch.relativeSize = relativeSize;
			}
		}

		/// <summary>The component T on the child at path, or null.</summary>
		public T GetComponent<T>(string path) where T : Component
		{
			Transform child = go.transform.Find(path);
			return child == null ? null : child.GetComponent<T>();
		}

		public GameObject GetChild(string path)
		{
			Transform child = go.transform.Find(path);
			return child == null ? null : child.gameObject;
		}

		/// <summary>
		/// Sends the input of every NGUIClick in the prefab to this holder and to its state.
		/// </summary>
		public virtual void Init()
		{
			foreach (NGUIClick click in go.GetComponentsInChildren<NGUIClick>(true))
			{
				click.state = state;
				click.onOriginClick += OnClick;
				click.onDrag += OnDrag;
				click.onPress += OnPress;
				click.onHover += OnHover;
				if (state != null)
				{
					click.onOriginClick += state.OnClick;
					click.onDrag += state.OnDrag;
					click.onPress += state.OnPress;
					click.onHover += state.OnHover;
				}
			}
		}

		public virtual void Reset(params object[] messages)
		{
		}

		public virtual void Active(bool active)
		{
			go.SetActive(active);
		}

		public virtual void Destroy()
		{
			Object.Destroy(go);
		}

		public virtual void OnClick(GameObject go)
		{
		}

		public virtual void OnDrag(GameObject go, Vector2 delta)
		{
		}

		public virtual void OnPress(GameObject go, bool pressed)
		{
		}

		public virtual void OnHover(GameObject go, bool isOver)
		{
		}
	}
}
