using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;

/// <summary>
/// The mission screen: the mission it is given, else the next one to play, with its start button and
/// the button that shows the mission's recommendations.
/// </summary>
public class MissionState : AbsSniperPanelState
{
	private MissionInfo missionInfo;

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("missionpanel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		missionInfo = messages.Length > 0 && messages[0] is MissionInfo ? (MissionInfo)messages[0] : NextMission();
		GetCompHolder("missionpanel").GetComponent<UILabel>("mission_name").text = missionInfo.name;
		GetCompHolder("missionpanel").GetComponent<UILabel>("mission_description").text = missionInfo.description;
	}

	// The last unlocked mission of the missions played in order (not the main-menu or event ones).
	private MissionInfo NextMission()
	{
		MissionInfo next = null;
		foreach (MissionInfo mission in GameData.Instance.SelectAll<MissionInfo>())
		{
			if (!mission.is_locked && mission.mission_group != 1000 && mission.mission_group != Mission.EventMission)
			{
				next = mission;
			}
		}
		return next;
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
		case "mission_startbutton":
			// A mission costs one energy; without any the energy dialog opens instead.
			if (GameData.Instance.GetItemInfo("item03").count < 1)
			{
				DoodleLegion.Instance.UINext<EnergyState>();
				break;
			}
			GameData.Instance.UpdateItemInfo("item03", -1, true);
			Global.ResetEnergyTimer();
			DoodleLegion.Instance.UINext<LoadingState>();
			PlayingSceneParam param = new PlayingSceneParam();
			param.missionInfo = missionInfo;
			DoodleLegion.Instance.SceneLoadAsync(Global.Playing, Global.Loading, param);
			NGUIManager.Instance.IsLocked = true;
			break;
		case "mission_recommendbutton":
			DoodleLegion.Instance.UINext<RecommendState>(GameData.Instance.GetEquipedWeaponInfo(missionInfo.weapon_type), missionInfo.GetRecommendInfos());
			break;
		}
	}

	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
