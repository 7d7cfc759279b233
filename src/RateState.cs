/*
 * Shows the rate dialog. Rate opens the store page for the game's package and closes the dialog;
 * later and close only close it.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Legion.UI;
using jalriNor.UI;
using jalriNor.Cs;
using Prime31;

public class RateState : AbsSniperDialogState
{
	public override void Init () {
        AddCompHolder(new NGUICompHolder("ratepanel", new Vector2(0.5f, 0.5f), Vector2.one));

        // Filled once in Init, so later changes to the text do not show.
        GetCompHolder("ratepanel").GetComponent<UILabel>("rate_content01").text = GameContext.Instance.txt_rate_content;
    }

	public override void OnClick (GameObject go)
	{
        base.OnClick (go);

		switch (go.name)
		{
        case "rate_rate01":
            DoodlePlatform.Rate("com.yx.sniperkiller");

            Legion.DoodleLegion.Instance.UILast ();
            break;
        case "rate_later01":
            Legion.DoodleLegion.Instance.UILast ();
            break;
        case "rate_close":
            Legion.DoodleLegion.Instance.UILast ();
            break;
		}
	}
}
