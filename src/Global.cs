using System.Collections.Generic;
using System.IO;
using UnityEngine;
using jalriNor.Achievements;
using jalriNor.Datas.Sqlites.YxSqlite;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Unity;

/// <summary>
/// The start: opens the database, fills it and shows the main menu; on each scene load it opens the state
/// that the scene was loaded for. Kept across scenes.
/// </summary>
public class Global : SingletonScript<Global>
{
	public const string Playing = "Playing";
	public const string Main = "Main";
	public const string Loading = "Loading";

	public AbsDaily daily;

	private Dictionary<string, object> sceneParams = new Dictionary<string, object>();

	/// <summary>
	/// Starts the energy timer when energy is below its limit and no timer runs.
	/// </summary>
	public static void ResetEnergyTimer()
	{
		if (!GameData.Instance.IsEnergyFull() && TimeProvider.Instance.GetBgTimer("TIMER_ENERGY") == null)
		{
			TimeProvider.Instance.AddOrUpdateBgTimer("TIMER_ENERGY", 0, 0, GameContext.Instance.energy_cd, "item03");
		}
	}

	public T GetSceneParam<T>(string scene)
	{
		object param;
		sceneParams.TryGetValue(scene, out param);
		return (T)param;
	}

	public void SetSceneParam(string scene, object param)
	{
		sceneParams[scene] = param;
	}

	void Start()
	{
		string dbPath = Path.Combine(Application.persistentDataPath, "sniper.db");
		YxSqliteOrmHelper orm = new YxSqliteOrmHelper(dbPath);
		new SniperGenerator().Generate(orm);
		GameData.Instance.Init(orm);
		daily = new SniperDaily();

		DoodleLegion.Instance.UINext<MainState>();
	}

	void OnLevelWasLoaded(int level)
	{
		// The scene is in: the input lock held while it loaded ends.
		NGUIManager.Instance.IsLocked = false;
		NGUIManager.Instance.LeaveScene();
		switch (Application.loadedLevelName)
		{
		case Main:
			{
				MainSceneParam param = GetSceneParam<MainSceneParam>(Main);
				switch (param == null ? 0 : param.nextState)
				{
				case (int)SceneStates.SubMenu:
					DoodleLegion.Instance.UINext<MissionState>(param.missionInfo);
					break;
				case 3:
					DoodleLegion.Instance.UINext<PaymentState>("item02");
					break;
				case 4:
					DoodleLegion.Instance.UINext<WeaponTypeState>(param.gunType);
					break;
				case 5:
					DoodleLegion.Instance.UINext<PlayerInfoState>(PlayerInfoState.PageInfo.Vip);
					break;
				case 6:
					DoodleLegion.Instance.UINext<FestivalState>(FestivalManager.Instance.GetAvailableFestival());
					break;
				default:
					DoodleLegion.Instance.UINext<MainState>();
					break;
				}
			}
			break;
		case Playing:
			GameManager.Instance.StartMission(GetSceneParam<PlayingSceneParam>(Playing));
			break;
		}
	}
}
