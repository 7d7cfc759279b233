using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Legion;
using jalriNor.UI;
using jalriNor.Unity;

/// <summary>
/// Keeps the UI root, the states (made by class name on first use) and the current state, and turns the back
/// key into UILast.
/// </summary>
public class NGUIManager : SingletonScript<NGUIManager>
{
	public class RootHolder
	{
		private Transform root;

		public RootHolder(Transform root)
		{
			this.root = root;
		}

		public Transform GetRootTransform()
		{
			return root;
		}
	}

	private RootHolder rootHolder;
	private Camera camera;
	private Dictionary<string, IUIState> states = new Dictionary<string, IUIState>();

	/// <summary>Set by the states to drop input, e.g. while a popup is due or a scene loads.</summary>
	public bool IsLocked { get; set; }

	public IUIState CurrentState { get; internal set; }

	/// <summary>Input is dropped while locked or while the router runs a transition.</summary>
	public bool IsInputLocked
	{
		get { return IsLocked || DoodleLegion.Instance.IsBusy; }
	}

	public RootHolder nguiRootHolder
	{
		get
		{
			CreateRoot();
			return rootHolder;
		}
	}

	public Camera uiCamera
	{
		get
		{
			CreateRoot();
			return camera;
		}
	}

	// The kept root "UIRoot" holds the background panel, the UI camera and the holders.
	private void CreateRoot()
	{
		if (rootHolder != null)
		{
			return;
		}
		GameObject root = new GameObject("UIRoot");
		DontDestroyOnLoad(root);
		new GameObject("bgpanel").transform.parent = root.transform;
		GameObject cameraGo = new GameObject("Camera");
		cameraGo.transform.parent = root.transform;
		camera = cameraGo.AddComponent<Camera>();
		rootHolder = new RootHolder(root.transform);
	}

	/// <summary>
	/// The state of that class name; made, initialised and hidden on first use.
	/// </summary>
	public IUIState GetState(string name)
	{
		IUIState state;
		if (!states.TryGetValue(name, out state))
		{
			state = (IUIState)Activator.CreateInstance(typeof(NGUIManager).Assembly.GetType(name, true));
			states[name] = state;
			state.Init();
			state.Active(false);
		}
		return state;
	}

	/// <summary>
	/// Called when a scene has loaded: the states of the scene left (all but the current one, the loading
	/// screen) are taken out, so that the new scene makes its own, and destroyed once the router has finished
	/// the transitions before this.
	/// </summary>
	public void LeaveScene()
	{
		List<IUIState> left = new List<IUIState>(states.Values);
		left.Remove(CurrentState);
		left.ForEach(state => states.Remove(state.Key()));
		DoodleLegion.Instance.Run(DestroyStates(left));
	}

	private IEnumerator DestroyStates(List<IUIState> left)
	{
		left.ForEach(state => state.Destroy());
		yield break;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !IsInputLocked)
		{
			DoodleLegion.Instance.UILast();
		}
	}
}
