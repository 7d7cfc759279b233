using System.Collections;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.Routers.Common;
using jalriNor.Sniper.Core;
using jalriNor.UI;
using jalriNor.Unity;

/// <summary>
/// The mission of the Playing scene: sets up the player with the equipped gun of the mission's type and the
/// people of its spawn rows, counts its time (og_mission_time, in seconds), and opens WinState when its
/// win_trigger holds or LoseState when its fail_trigger does.
/// </summary>
public class GameManager : SingletonScript<GameManager>
{
	public const string PLAYER_PREFAB = "Player/player";
	public const string TARGET_PREFAB = "Npc/target";

	public PlayingSceneParam playingSceneParam;
	public InputPlayerController playerController;
	public Wanted wanted;

	private GameContextBoolExpression winTrigger;
	private GameContextBoolExpression failTrigger;
	private float missionTime;
	private bool playing;

	/// <summary>Called by Global when the Playing scene has loaded.</summary>
	public void StartMission(PlayingSceneParam param)
	{
		playingSceneParam = param;
		MissionInfo missionInfo = param.missionInfo;
		GameContext.Instance.ResetOg();
		missionTime = 0;

		// The playing panel is made first: the gun runs on the HUD's zoom part from its first state.
		PlayingState playingState = (PlayingState)NGUIManager.Instance.GetState(typeof(PlayingState).Name);
		playerController = ResourcesProvider.InstantiateComponent<InputPlayerController>(PLAYER_PREFAB);
		playerController.uiZoom = playingState.GetCompHolder("play_01panel").GetComponent<UIZoom>("playing_zoomthumb");
		WeaponInfo weaponInfo = GameData.Instance.GetEquipedWeaponInfo(missionInfo.weapon_type);
		weaponInfo.LoadWeapon(delegate(AbsGun gun)
		{
			gun.weaponInfo = weaponInfo;
			gun.Init(string.Empty);
			playerController.SetGun((AbsGunPlayer)gun);
		});

		foreach (SpawnInfo spawn in GameData.Instance.GetSpawnInfos(missionInfo.ID))
		{
			Target target = ResourcesProvider.InstantiateComponent<Target>(TARGET_PREFAB);
			target.tag = spawn.tag;
			target.transform.position = new Vector3(spawn.x, spawn.y, spawn.z);
		}
		wanted = new GameObject("wanted").AddComponent<Wanted>();

		winTrigger = GameContextBoolExpression.Get(missionInfo.win_trigger);
		// A mission without a fail condition cannot be lost.
		failTrigger = string.IsNullOrEmpty(missionInfo.fail_trigger) ? null : GameContextBoolExpression.Get(missionInfo.fail_trigger);
		playing = true;
		DoodleLegion.Instance.UINext<PlayingState>();
	}

	/// <summary>Something alarmed the player: the aim sways more from now on.</summary>
	public void Nervous()
	{
		playerController.nervous = true;
	}

	void Update()
	{
		// The mission runs only while it is on screen: not paused, not in a shop, not between screens.
		if (!playing || !(NGUIManager.Instance.CurrentState is PlayingState) || DoodleLegion.Instance.IsBusy)
		{
			return;
		}
		missionTime += Time.deltaTime;
		GameContext.Instance.SetKv("og_mission_time", (int)missionTime);
		if (winTrigger.Evaluate())
		{
			End<WinState>(playingSceneParam.missionInfo);
		}
		else if (failTrigger != null && failTrigger.Evaluate())
		{
			End<LoseState>();
		}
	}

	private void End<T>(params object[] messages) where T : IUIState
	{
		playing = false;
		GameContext.Instance.st_time_played += (int)missionTime;
		DoodleLegion.Instance.UINext<T>(messages);
		StartCoroutine(ResumeTime());
	}

	// PlayingState stops time as it leaves; the result panels expect it running and stop it themselves once
	// shown.
	private IEnumerator ResumeTime()
	{
		while (DoodleLegion.Instance.IsBusy)
		{
			yield return null;
		}
		Time.timeScale = 1f;
	}
}
