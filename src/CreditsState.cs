/*
 * Shows the credits panel as a dialog anchored at the screen centre; clicking the object named
 * credits_close goes back through UILast, and every other click only reaches the base handler.
 */
using jalriNor.UI;
using UnityEngine;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Legion.Router;
using jalriNor.Unity;
using jalriNor.Cs;

public class CreditsState : AbsSniperDialogState
{
    public CreditsState()
        : base()
    {
    }

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("creditspanel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

    public override void OnClick (GameObject go)
    {
        base.OnClick (go);

        switch (go.name)
        {
			case "credits_close":
				Singleton<DoodleLegion>.Instance.UILast();
				break;
		}
	}
}
