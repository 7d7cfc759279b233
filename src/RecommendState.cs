/*
 * Shows a dialog that compares the current weapon's stats, or power-up item counts, with a
 * mission's recommended targets and offers ways to meet them. Reset picks a random recommended
 * weapon of the same type, works out which part to upgrade, drops a trailing item04/05/06 entry,
 * fills up to three slots and centres whichever of the weapon and upgrade buttons apply. Each
 * button closes the dialog and, after 0.1 s, opens weapon selection, the upgrade screen for the
 * chosen part, or the power-up shop for the last item slot filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.UI;
using jalriNor.Unity;

public class RecommendState : AbsSniperDialogState {
    private WeaponInfo currentWeaponInfo;
    private WeaponInfo recommendWeaponInfo;
    private List<MissionInfo.RecommendInfo> recommendInfos;
    private ItemInfo powerUpInfo;
    private string recommendPart = string.Empty;

    public RecommendState()
        : base() {
    }

    public override void Init() {
        AddCompHolder(new NGUICompHolder("recommend_01panel", new Vector2(0.5f, 0.52f), Vector2.one));
    }
    public override void Reset(params object[] messages) {
        base.Reset(messages);

        currentWeaponInfo = (WeaponInfo)messages[0];
        recommendWeaponInfo = GameData.Instance.RandomRecommendWeaponInfo(currentWeaponInfo.type);
        // messages[1] is the caller's own list object, so the RemoveAt below shortens it too. It
        // must not be empty, because its last entry is read.
        recommendInfos = (List<MissionInfo.RecommendInfo>)messages[1];
        // Check sees the full list, before any trailing entry is removed.
        recommendPart = currentWeaponInfo.Check(recommendInfos);
        // Only the last entry is tested. If its key contains item04, item05 or item06, it is left
        // out of the slots; for example, three entries ending in one leave two slots.
        if (recommendInfos[recommendInfos.Count - 1].key.Contains("item04")
            || recommendInfos[recommendInfos.Count - 1].key.Contains("item05")
            || recommendInfos[recommendInfos.Count - 1].key.Contains("item06"))
        {
            recommendInfos.RemoveAt(recommendInfos.Count - 1);
        }

        // Cleared before SetRecommendInfos, which sets it to the last item entry shown. With no
        // item entry, the power-up button only closes the dialog.
        powerUpInfo = null;
        SetRecommendInfos();

        List<UIAnchor> anchors = new List<UIAnchor>();

        NGUICompHolder nguiCompHolder = GetCompHolder("recommend_01panel");
        if (recommendWeaponInfo != null)
        {
            GameObject wbt = nguiCompHolder.GetChild("recommend_01_panel01/recommend_01_weaponbtn");
            wbt.SetActiveRecursively(true);
            anchors.Add(wbt.GetComponent<UIAnchor>());
        }
        else {
            GameObject wbt = nguiCompHolder.GetChild("recommend_01_panel01/recommend_01_weaponbtn");
            wbt.SetActiveRecursively(false);
        }

        if (!currentWeaponInfo.IsPartsMax())
        {
            GameObject ubt = nguiCompHolder.GetChild("recommend_01_panel01/recommend_01_upgradebtn");
            ubt.SetActiveRecursively(true);
            anchors.Add(ubt.GetComponent<UIAnchor>());
        }
        else
        {
            GameObject ubt = nguiCompHolder.GetChild("recommend_01_panel01/recommend_01_upgradebtn");
            ubt.SetActiveRecursively(false);
        }

        // Centres the buttons 0.25 apart around 0.5: one button sits at 0.5, and two sit at 0.375
        // and 0.625.
        float offsetX = 0.5f - (anchors.Count - 1) * 1f / 2 * 0.25f;
        for (int i = 0; i < anchors.Count; ++i) {
            anchors[i].relativeOffset.x = offsetX + i * 0.25f;
        }

        SingletonScript<Handler>.Instance.HandleDelay(() =>
        {
            SniperTutorialManager.Instance.StartTutorial<WeaponRecommendedDialog>();
        }, 0.1f);
    }

    private void SetRecommendInfos() {
        NGUICompHolder nguiCompHolder = GetCompHolder("recommend_01panel");
        // Uses the same centring with 0.2 spacing for at most three slots: three give 0.3, 0.5 and
        // 0.7. The 1f keeps the halving in float, so two give 0.4 and 0.6.
        float offsetX = 0.5f - (Math.Min(recommendInfos.Count, 3) - 1) * 1f / 2 * 0.2f;

        // There are three slot widgets only. Entries past the third are not shown, and unused
        // slots are hidden.
        for (int i = 0; i < 3; ++i) {
            UISprite us = nguiCompHolder.GetComponent<UISprite>("recommend_01_panel01/recommend_recommend0" + (i + 1));
            UILabel ul = nguiCompHolder.GetComponent<UILabel>(String.Format("recommend_01_panel01/recommend_recommend0{0}count", i + 1));
            if (i < recommendInfos.Count)
            {
                MissionInfo.RecommendInfo recommendInfo = recommendInfos[i];

                us.enabled = true;
                ul.enabled = true;

                us.GetComponent<UIAnchor>().relativeOffset.x = offsetX + i * 0.2f;
                ul.GetComponent<UIAnchor>().relativeOffset.x = offsetX + i * 0.2f;
                
                switch (recommendInfo.key)
                {
                    case "KEY_DAMAGE":
                        us.spriteName = "gunstyle_05";
                        SetRecommendColor(ul, currentWeaponInfo.GetDamageCurrent(), recommendInfo.value);
                        break;
                    case "KEY_RELOAD":
                        us.spriteName = "gunstyle_03";
                        SetRecommendColor(ul, currentWeaponInfo.GetReloadCurrent(), recommendInfo.value);
                        break;
                    case "KEY_ZOOM":
                        us.spriteName = "gunstyle_02";
                        SetRecommendColor(ul, currentWeaponInfo.GetZoomCurrent(), recommendInfo.value);
                        break;
                    case "KEY_STABILITY":
                        us.spriteName = "gunstyle_04";
                        SetRecommendColor(ul, currentWeaponInfo.GetStabilityCurrent(), recommendInfo.value);
                        break;
                    case "KEY_CART":
                        us.spriteName = "gunstyle_01";
                        SetRecommendColor(ul, currentWeaponInfo.GetCartCurrent(), recommendInfo.value);
                        break;
                    // Any other key is treated as an item ID. Its owned count shows green when it
                    // meets the target and yellow when short, unlike the red used for stats.
                    default:
                        powerUpInfo = GameData.Instance.GetItemInfo(recommendInfo.key);
                        NGUIRes.SetSprite(us, powerUpInfo.icon);
                        if (powerUpInfo.count >= recommendInfo.value)
                        {
                            ul.color = Color.green;
                        }
                        else
                        {
                            ul.color = Color.yellow;
                        }
                        ul.text = String.Format("{0}/{1}", powerUpInfo.count, recommendInfo.value);
                        break;
                }
            }
            else {
                us.enabled = false;
                ul.enabled = false;
            }
        }
    }

    /// <summary>
    /// Green when the current value meets the target, red otherwise; for example, 3 against 5 shows
    /// 3/5 in red.
    /// </summary>
    private void SetRecommendColor(UILabel ul, int currentValue, int targetValue) {
        if (currentValue >= targetValue)
        {
            ul.color = Color.green;
        }
        else {
            ul.color = Color.red;
        }

        ul.text = String.Format("{0}/{1}", currentValue, targetValue);
    }

    public override void OnClick(GameObject go) {
        base.OnClick(go);

        // Each button closes the dialog first, so the follow-up screen opens after a 0.1 s delay.
        switch (go.name) {
            case "recommend_01_close":
                Singleton<DoodleLegion>.Instance.UILast();
                break;
            case "recommend_01_upgradebtn":
                Upgrade();
                break;
            case "recommend_01_weaponbtn":
                Singleton<DoodleLegion>.Instance.UILast();
                if (recommendWeaponInfo != null)
                {
                    SingletonScript<Handler>.Instance.HandleDelay(() =>
                    {
                        Singleton<DoodleLegion>.Instance.UINext<WeaponSelectState>(recommendWeaponInfo);
                    }, 0.1f);
                }
                break;
            case "recommend_01_powerupbtn":
                Singleton<DoodleLegion>.Instance.UILast();
                if (powerUpInfo != null)
                {
                    SingletonScript<Handler>.Instance.HandleDelay(() =>
                    {
                        Singleton<DoodleLegion>.Instance.UINext<PowerUpsBuyState>(powerUpInfo.ID);
                    }, 0.1f);
                }
                break;
        }
    }

    /// <summary>
    /// With an empty part from Check, this only closes the dialog.
    /// </summary>
    public void Upgrade() {
        Singleton<DoodleLegion>.Instance.UILast();
        if (!string.IsNullOrEmpty(recommendPart))
        {
            SingletonScript<Handler>.Instance.HandleDelay(() =>
            {
                Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(currentWeaponInfo, recommendPart);
            }, 0.1f);
        }
    }
}
