// Stands in for the analytics SDK (Flurry): every event is logged and goes nowhere else.
using UnityEngine;

public class FlurryLogger
{
	static readonly FlurryLogger instance = new FlurryLogger();

	public static FlurryLogger Instance
	{
		get { return instance; }
	}

	public FlurryLogger()
	{
	}

	static void Log(string eventName, object value)
	{
		Debug.Log("[FlurryLogger] " + eventName + " " + value);
	}

	public void POWER_UP(string value) { Log("POWER_UP", value); }
	public void Mission_Retry_Start(string missionId) { Log("Mission_Retry_Start", missionId); }
	public void btm_Result_Fail(string buttonName) { Log("btm_Result_Fail", buttonName); }
	public void LTO(string ltoName) { Log("LTO", ltoName); }
	public void Daily_Reward(string value) { Log("Daily_Reward", value); }
	public void btn_MainPage(string buttonName) { Log("btn_MainPage", buttonName); }
	public void Level(object level) { Log("Level", level); }
	public void Mission_Retry_Complete(string missionId) { Log("Mission_Retry_Complete", missionId); }
	public void Mission_First_Complete(string missionId) { Log("Mission_First_Complete", missionId); }
	public void Achievement(object id) { Log("Achievement", id); }
	public void Daily_Task(object id) { Log("Daily_Task", id); }
	public void open_Vip(string stateKey) { Log("open_Vip", stateKey); }
	public void btn_Play(string buttonName) { Log("btn_Play", buttonName); }
	public void Download_Start(string name) { Log("Download_Start", name); }
	public void Download_Complete(object id) { Log("Download_Complete", id); }
}
