/*
 * Holds one weapon record from the data store together with runtime state, and derives the
 * weapon's displayed stats, part-upgrade state and model loading from it. Each stat getter adds
 * the base column, an upgrade bonus field and, while a paint is set and available, that paint's
 * bonus. The progress getters divide those sums by maxima held in GameContext. Part levels index
 * four per-part WeaponUpgrade lists, clamped into range on lookup. Upgrading charges currency and
 * starts a background timer, which FinishNow can end early by paying or after a video ad.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Legion.Routers.Common;
using jalriNor.Net;
using jalriNor.Unity;

namespace jalriNor.Excel
{
    /// <summary>
    /// One weapon record: ID is its key through DataId, and the fields marked Ignore hold state
    /// that the getters below combine with the table values.
    /// </summary>
    [Serializable]
    public class WeaponInfo : IDataItem<string>
    {
        /// <summary>
        /// 改为本地prefab加载
        /// </summary>
        public const string DIR_WEAPON = "weapon/";
        /// <summary>
        /// Folder for complete gun prefabs used by LoadWeapon, both for local models and for the
        /// placeholder and fallback models.
        /// </summary>
        public const string DIR_WEAPON_ALL = "weapon_all/";
        public const string DIR_WEAPON_CAMERA = "weapon_camera/";

        #region 武器（枪）类型
        /// <summary>
        /// Compared against the type field in LoadWeapon to pick a per-category prefab when the
        /// weapon's own model is not used.
        /// </summary>
        public const int TYPE_SNIPER = 1;
        public const int TYPE_ASSUALT = 2;
        public const int TYPE_PISTOL = 3;
        #endregion

        #region 参战枪械配件类型
        	/// <summary>
        	/// Part keys passed as partName throughout; each one selects a level field and an
        	/// upgrade list, and Check(Func) tries them in this order.
        	/// </summary>
        	public const string PART_MUZZLE = "muzzle";
        	public const string PART_BODY = "body";
        	public const string PART_SCOPE = "scope";
        	public const string PART_MAGAZINE = "magazine";
        #endregion

        /// <summary>
        /// excel props
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string ID;
        [Column(Upgrade = true)]
        public string name;
        [Column(Upgrade = true)]
        public int weapon_order;
        public bool isNewUnlock;
        [Column(Upgrade = true)]
        public int type;

        /// <summary>
        /// Vip 枪械 新加参数
        /// </summary>
        [Column (Upgrade = true)]
        public int VIP;

        [Column(Upgrade = true)]
        public int rating_init;
        [Column(Upgrade = true)]
        public int damage;
        [Column(Upgrade = true)]
        public int reload;
        [Column(Upgrade = true)]
        public int zoom;
        [Column(Upgrade = true)]
        public int stability;
        [Column(Upgrade = true)]
        public int cart;
        [Column(Upgrade = true)]
        public float fire_rate;
        [Column(Upgrade = true)]
        public string model_id;
        [Column(Upgrade = true)]
        public string camera_id;

        [Column(Upgrade = true)]
        public string icon_id;
        [Column(Upgrade = true)]
        public string fire_id1;
        [Column(Upgrade = true)]
        public string fire_id2;
        [Column(Upgrade = true)]
        public string download_url;

        /// <summary>
        /// Stored zero-based level per part, used as an index into the matching upgrade list;
        /// PartLevelUpgrade keeps it at most Count - 1.
        /// </summary>
        public int partMuzzleLevel;
        public int partBodyLevel;
        public int partScopeLevel;
        public int partMagazineLevel;

        /// <summary>
        /// When true, every Get...Current getter returns only the base column, skipping the upgrade
        /// and paint bonuses.
        /// </summary>
        [Column(Ignore = true)]
        public bool debug;
        /// <summary>
        /// Upgrade bonuses per stat, added to the base column in the matching Get...Current getter;
        /// ratingUpgraded is added to rating_init.
        /// </summary>
        [Column(Ignore = true)]
        public int damageUpgraded;
        [Column(Ignore = true)]
        public int reloadUpgraded;
        [Column(Ignore = true)]
        public int zoomUpgraded;
        [Column(Ignore = true)]
        public int stabilityUpgraded;
        [Column(Ignore = true)]
        public int cartUpgraded;
        [Column(Ignore = true)]
        public int ratingUpgraded;

        [Column(Ignore = true)]
        public int damageMax;
        [Column(Ignore = true)]
        public int reloadMax;
        [Column(Ignore = true)]
        public int zoomMax;
        [Column(Ignore = true)]
        public int stabilityMax;
        [Column(Ignore = true)]
        public int cartMax;
        [Column(Ignore = true)]
        public int ratingMax;

        /// <summary>
        /// Upgrade entries for the muzzle, indexed by part level; their Count also serves as the
        /// part's level count in the ...Str methods, IsPartsMax, IsUpperLimit and GetPartMaxLevel.
        /// </summary>
        [Column(Ignore = true)]
        public List<WeaponUpgrade> muzzleUpgrades;

        [Column(Ignore = true)]
        public List<WeaponUpgrade> bodyUpgrades;

        [Column(Ignore = true)]
        public List<WeaponUpgrade> scopeUpgrades;

        [Column(Ignore = true)]
        public List<WeaponUpgrade> magazineUpgrades;

        /// <summary>
        /// Bundle name of the weapon model; the download methods consider it only when
        /// AssetBundleLoader reports that this bundle exists.
        /// </summary>
        [Column(Ignore = true)]
        public string asName;

        /// <summary>
        /// Bundle names for the weapon parts; IsDownloaded and Download skip null or empty entries,
        /// and the array must be set before any download method runs, because each one reads its
        /// Length.
        /// </summary>
        [Column(Ignore = true)]
        public string[] partAsNames;

        /// <summary>
        /// Downloaders started by Download for this weapon; IsAllDownloaderCompleted reports on
        /// them and empties the list once all are complete.
        /// </summary>
        [Column(Ignore = true)]
        public List<IDownloader> downloaders = new List<IDownloader>();

        /// <summary>
        /// Paint whose bonuses the stat getters add while paintInfo.IsAavailable() returns true;
        /// null means no paint bonus.
        /// </summary>
        [Column(Ignore = true)]
        public PaintInfo paintInfo;

        public WeaponInfo()
        {
        }

        /// <summary>
        /// Two weapons are equal when their ID strings are equal; obj is cast directly, so it must
        /// be a WeaponInfo.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ID.Equals(((WeaponInfo)obj).ID);
        }

        /// <summary>
        /// Exposes ID as the IDataItem key; reading or writing DataId reads or writes ID.
        /// </summary>
        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return ID; }
            set { ID = value; }
        }

		/// <summary>
		/// check whether am weapon is downloaded(for backgroud downloading)
		/// </summary>
		/// <returns> true: if all the obj is downloaded </returns>
		public bool IsDownloaded()
		{
			// Bundles are checked only on high system levels; on other levels the weapon counts as
			// downloaded, and LoadWeapon then uses local prefabs.
			if (SysInfoManager.IsSysLevelHigh) {
				// The model bundle blocks only when the loader knows it and it is not yet
				// downloaded; an unknown bundle name leaves nothing to wait for.
				if (AssetBundleLoader.Instance.Exists(asName)&&!AssetBundleLoader.Instance.Downloaded (asName)) {
					return false;
				}

				// Every non-empty part bundle must be downloaded as well; unlike the model bundle,
				// no Exists check is made here.
				for (int i = 0; i < partAsNames.Length; i++) {
					if (!string.IsNullOrEmpty(partAsNames[i])) 
					{
						if (!AssetBundleLoader.Instance.Downloaded(partAsNames[i])) {
							return false;
						}
					}
				}
			} 
			return true;
		}

        public bool IsDownloading()
        {
            // True while the model's downloader (if its bundle exists) or any part's downloader is
            // in the Downloading state; any other state counts as not downloading.
            var downloader = DownloadManager.Instance.GetDownloader(asName);
            if (AssetBundleLoader.Instance.Exists(asName) && downloader != null && downloader.CurrentState == State.Downloading)
            {
                return true;
            }

            for (int i = 0; i < partAsNames.Length; i++)
            {
                var partDownloader = DownloadManager.Instance.GetDownloader(partAsNames[i]);
                if (partDownloader != null && partDownloader.CurrentState == State.Downloading)
                {
                    return true;
                }
            }

            return false;
        }

        public float GetDownloadProgress()
        {
            // Both sums start at 1 so the division never divides by zero, and with no downloaders
            // the result is 1. Example: model 300 of 500 and one part 99 of 99 give
            // (1+300+99)/(1+500+99) = 400/600, about 0.67.
            long totalSize = 1;
            long currentSize = 1;

			// Any exception while gathering sizes is swallowed, and the ratio of whatever was
			// summed so far is returned.
			try
			{
	            var downloader = DownloadManager.Instance.GetDownloader(asName);
	            if (AssetBundleLoader.Instance.Exists(asName) && downloader != null)
	            {
	                totalSize += downloader.TotalSize;
	                currentSize += downloader.CurrentSize;
	            }

	            for (int i = 0; i < partAsNames.Length; i++)
	            {
	                var partDownloader = DownloadManager.Instance.GetDownloader(partAsNames[i]);
	                if (partDownloader != null)
	                {
	                    totalSize += partDownloader.TotalSize;
	                    currentSize += partDownloader.CurrentSize;
	                }
	            }
			}
			catch(Exception)
			{
				//不处理
			}
            // Multiplying by 1f forces float division; long division would give 0 until every
            // download finished.
            return currentSize * 1f / totalSize;
        }

        public void Download()
        {
            // Nothing is started once everything is downloaded; on low system levels IsDownloaded
            // returns true, so this returns at once.
            if (IsDownloaded())
            {
                return;
            }
            
            if (AssetBundleLoader.Instance.Exists(asName))
            {
                // The model bundle is requested only if the loader knows it; each part name then
                // goes through the same guarded helper.
                Download(asName);
            }
            
            for (int i = 0; i < partAsNames.Length; i++)
            {
                Download(partAsNames[i]);
            }
        }

        private void Download(string bundleName)
        {
            // Starts at most one download per bundle name: it skips empty names, bundles already
            // downloaded and names that DownloadManager already has a downloader for, so repeated
            // Download calls do not duplicate requests.
            if (!string.IsNullOrEmpty(bundleName) && 
                !AssetBundleLoader.Instance.Downloaded(bundleName)
                && DownloadManager.Instance.GetDownloader(bundleName) == null)
            {
                // Logs the start, then requests the bundle with remote and local paths built from
                // its name plus .assetbundle and the md5 from its bundle data, and keeps the
                // manager's downloader in downloaders so completion can be logged later.
                Singleton<FlurryLogger>.Instance.Download_Start(bundleName);
                AssetBundleData data = AssetBundleLoader.Instance.GetAssetBundleData(bundleName);
				DownloadManager.Instance.Download (bundleName, "http://cdn.example/v3/ResourcesBundles/" + bundleName + ".assetbundle", DownloadManager.DIR + bundleName + ".assetbundle", data.md5, false);
                downloaders.Add(DownloadManager.Instance.GetDownloader(bundleName));
            }
        }

        public bool IsAllDownloaderCompleted()
        {
            // Starts false on an empty list, so a weapon with no started downloads never reports
            // completion.
            bool result = downloaders.Count > 0;
            for (int i = 0; i < downloaders.Count; i++)
            {
                IDownloader downloader = downloaders[i];
                if (downloader.CurrentState != State.Completed)
                {
                    result = false;
                }
            }

            // Completion is logged once per downloader and the list is cleared, so a later call
            // returns false until Download adds new downloaders.
            if (result)
            {
                for (int i = 0; i < downloaders.Count; i++)
                {
                    IDownloader downloader = downloaders[i];
                    Singleton<FlurryLogger>.Instance.Download_Complete(downloader.Id);
                }
                downloaders.Clear();
            }

            return result;
        }

        public int GetDamageCurrent()
        {
            // Current damage is base + upgrade bonus + paint bonus when a paint is set and
            // available. Example: damage 40, damageUpgraded 12 and an available paint with damage
            // 5 give 57; with debug set the result is 40. The other Current getters follow the
            // same pattern.
            if (debug)
            {
                return damage;
            }

            return damage + damageUpgraded + (paintInfo != null && paintInfo.IsAavailable() ? paintInfo.damage : 0);
        }

        public int GetReloadCurrent()
        {
            if(debug)
            {
                return reload;
            }

            return reload + reloadUpgraded + (paintInfo != null && paintInfo.IsAavailable() ? paintInfo.reload : 0);
        }

        public int GetZoomCurrent()
        {
            if(debug)
            {
                return zoom;
            }

            return zoom + zoomUpgraded + (paintInfo != null && paintInfo.IsAavailable() ? paintInfo.zoom : 0);
        }

        public int GetStabilityCurrent()
        {
            if(debug)
            {
                return stability;
            }

            return stability + stabilityUpgraded + (paintInfo != null && paintInfo.IsAavailable() ? paintInfo.stability : 0);
        }

        public int GetCartCurrent()
        {
            if(debug)
            {
                return cart;
            }

            return cart + cartUpgraded + (paintInfo != null && paintInfo.IsAavailable() ? paintInfo.cart : 0);
        }

        public int GetRatingCurrent()
        {
            if(debug)
            {
                return rating_init;
            }

            // Rating uses rating_init on both the weapon and the paint as its base and paint
            // parts.
            return rating_init + ratingUpgraded + (paintInfo != null && paintInfo.IsAavailable() ? paintInfo.rating_init : 0);
        }

        public WeaponUpgrade GetMuzzleUpgrade()
        {
            if(muzzleUpgrades == null || muzzleUpgrades.Count == 0)
            {
                return null;
            }

            // The part level is clamped into the list range, so a level past the end yields the
            // last entry and a negative one the first. Example: level 5 with 3 entries reads index
            // 2.
            return muzzleUpgrades[Mathf.Max(0, Mathf.Min(muzzleUpgrades.Count - 1, GetPartLevel(PART_MUZZLE)))];
        }

        public WeaponUpgrade GetBodyUpgrade()
        {
            if(bodyUpgrades == null || bodyUpgrades.Count == 0)
            {
                return null;
            }

            return bodyUpgrades[Mathf.Max(0, Mathf.Min(bodyUpgrades.Count - 1, GetPartLevel(PART_BODY)))];
        }

        public WeaponUpgrade GetScopeUpgrade()
        {
            if(scopeUpgrades == null || scopeUpgrades.Count == 0)
            {
                return null;
            }

            return scopeUpgrades[Mathf.Max(0, Mathf.Min(scopeUpgrades.Count - 1, GetPartLevel(PART_SCOPE)))];
        }

        public WeaponUpgrade GetMagazineUpgrade()
        {
            if(magazineUpgrades == null || magazineUpgrades.Count == 0)
            {
                return null;
            }

            return magazineUpgrades[Mathf.Max(0, Mathf.Min(magazineUpgrades.Count - 1, GetPartLevel(PART_MAGAZINE)))];
        }
        
        public WeaponUpgrade GetWeaponUpgradeNext(string partName)
        {
            // Reads the entry one level above the current part level, clamped to the last entry,
            // so at max level it returns the current entry again. Example: muzzle level 1 with 4
            // entries reads index 2, and level 3 reads index 3. The part's list must be non-null,
            // and an unrecognised partName returns null.
            switch(partName)
            {
                case PART_MUZZLE:
                    return muzzleUpgrades[Mathf.Max(0, Mathf.Min(muzzleUpgrades.Count - 1, GetPartLevel(PART_MUZZLE) + 1))];
                case PART_BODY:
                    return bodyUpgrades[Mathf.Max(0, Mathf.Min(bodyUpgrades.Count - 1, GetPartLevel(PART_BODY) + 1))];
                case PART_SCOPE:
                    return scopeUpgrades[Mathf.Max(0, Mathf.Min(scopeUpgrades.Count - 1, GetPartLevel(PART_SCOPE) + 1))];
                case PART_MAGAZINE:
                    return magazineUpgrades[Mathf.Max(0, Mathf.Min(magazineUpgrades.Count - 1, GetPartLevel(PART_MAGAZINE) + 1))];
                default:
                    break;
            }

            return null;
        }
        
        /// <summary>
        /// Each Get...Next reads one field of the next-level entry, so partName must be one of the
        /// four part keys; the ProgressNext methods add the value as an increment, and Check(Func)
        /// tests it for being above 0.
        /// </summary>
        public int GetDamageNext(string partName)
        {
            return GetWeaponUpgradeNext(partName).damage;
        }
        
        public int GetReloadNext(string partName)
        {
            return GetWeaponUpgradeNext(partName).reload;
        }
        
        public int GetZoomNext(string partName)
        {
            return GetWeaponUpgradeNext(partName).zoom;
        }
        
        public int GetStabilityNext(string partName)
        {
            return GetWeaponUpgradeNext(partName).stability;
        }
        
        public int GetCartNext(string partName)
        {
            return GetWeaponUpgradeNext(partName).cart;
        }

        public int GetRatingNext(string partName)
        {
            return GetWeaponUpgradeNext(partName).rating;
        }

        /// <summary>
        /// Each progress value is the current stat divided by the maximum GameContext holds for
        /// that stat; rating instead uses a fixed divisor of 1000, so a rating of 450 gives 0.45.
        /// </summary>
        public float GetDamageProgress()
        {
            return GetDamageCurrent() * 1f / Singleton<GameContext>.Instance.damage_max;
        }

        public float GetReloadProgress()
        {
            return GetReloadCurrent() * 1f / Singleton<GameContext>.Instance.reload_max;
        }

        public float GetZoomProgress()
        {
            return GetZoomCurrent() * 1f / Singleton<GameContext>.Instance.zoom_max;
        }

        public float GetStabilityProgress()
        {
            return GetStabilityCurrent() * 1f / Singleton<GameContext>.Instance.stability_max;
        }

        public float GetCartProgress()
        {
            return GetCartCurrent() * 1f / Singleton<GameContext>.Instance.cart_max;
        }

        public float GetRatingProgress()
        {
            return GetRatingCurrent() * 1f / 1000f;
        }

        /// <summary>
        /// Adds the next-level entry's value to the current stat before dividing, giving the value
        /// after upgrading partName. Example: current damage 60, next damage 8 and damage_max 200
        /// give 68/200 = 0.34.
        /// </summary>
        public float GetDamageProgressNext(string partName)
        {
            return (GetDamageCurrent() * 1f + GetDamageNext(partName)) / Singleton<GameContext>.Instance.damage_max;
        }

        public float GetReloadProgressNext(string partName)
        {
            return (GetReloadCurrent() * 1f + GetReloadNext(partName)) / Singleton<GameContext>.Instance.reload_max;
        }

        public float GetZoomProgressNext(string partName)
        {
            return (GetZoomCurrent() * 1f + GetZoomNext(partName)) / Singleton<GameContext>.Instance.zoom_max;
        }

        public float GetStabilityProgressNext(string partName)
        {
            return (GetStabilityCurrent() * 1f + GetStabilityNext(partName)) / Singleton<GameContext>.Instance.stability_max;
        }

        public float GetCartProgressNext(string partName)
        {
            return (GetCartCurrent() * 1f + GetCartNext(partName)) / Singleton<GameContext>.Instance.cart_max;
        }

        public float GetRatingProgressNext(string partName)
        {
            return (GetRatingCurrent() * 1f + GetRatingNext(partName)) / 1000f;
        }
        
        /// <summary>
        /// Shows the level as one-based over the entry count, so level 0 with 5 entries reads 1/5
        /// and the last level reads 5/5.
        /// </summary>
        public string PartMuzzleStr()
        {
            return (GetPartLevel(PART_MUZZLE) + 1) + "/" + muzzleUpgrades.Count;
        }
        
        public string PartBodyStr()
        {
            return (GetPartLevel(PART_BODY) + 1) + "/" + bodyUpgrades.Count;
        }
        
        public string PartScopeStr()
        {
            return (GetPartLevel(PART_SCOPE) + 1) + "/" + scopeUpgrades.Count;
        }
        
        public string PartMagazineStr()
        {
            return (GetPartLevel(PART_MAGAZINE) + 1) + "/" + magazineUpgrades.Count;
        }

        /// <summary>
        /// whether all the parts are at max level
        /// </summary>
        public bool IsPartsMax()
        {
            // True only when each part's level equals exactly Count - 1; a level past the end does
            // not count here, whereas IsUpperLimit uses >=.
            return 
                (GetPartLevel(PART_MUZZLE) + 1 == muzzleUpgrades.Count
                && GetPartLevel(PART_BODY) + 1 == bodyUpgrades.Count
                && GetPartLevel(PART_SCOPE) + 1 == scopeUpgrades.Count
                && GetPartLevel(PART_MAGAZINE) + 1 == magazineUpgrades.Count);
        }
                
        public bool IsOwned()
        {
            // Owned means the inventory item with this weapon's ID has a count of at least 1.
            return GameData.Instance.GetItemInfo(ID).count >= 1;
        }

        public bool IsLto()
        {
            // An Lto entry keyed by this ID counts only while is_offering is set, and Init runs on
            // it before that flag is read on every call.
            LtoInfo ltoInfo = GameData.Instance.GetLtoInfoByKey(ID);
            if (ltoInfo != null) {
                ltoInfo.Init();
                return ltoInfo.is_offering;
            }
            return false;
        }

        private int GetPartLevelWithoutUpgrading(string partName)
        {
            // Maps a part key to its stored level and returns 0 for any other name, the same
            // mapping GetPartLevel uses.
            int level = 0;
            switch (partName)
            {
                case PART_MUZZLE:
                    level = partMuzzleLevel;
                    break;
                case PART_BODY:
                    level = partBodyLevel;
                    break;
                case PART_SCOPE:
                    level = partScopeLevel;
                    break;
                case PART_MAGAZINE:
                    level = partMagazineLevel;
                    break;
                default:
                    break;
            }
            
            return level;
        }

        public int GetPartLevel(string partName)
        {
            // Returns the stored zero-based level for a part key, or 0 for any other name, so
            // unknown names look like the first level to callers.
            int level = 0;
            switch (partName)
            {
            case PART_MUZZLE:
                level = partMuzzleLevel;
                break;
            case PART_BODY:
                level = partBodyLevel;
                break;
            case PART_SCOPE:
                level = partScopeLevel;
                break;
            case PART_MAGAZINE:
                level = partMagazineLevel;
                break;
            default:
                break;
            }

            return level;
        }

        public int GetPartMaxLevel(string partName)
        {
            // Returns the number of upgrade entries for the part, or 0 for an unknown name; the
            // highest reachable level is one less.
            switch (partName)
            {
                case PART_MUZZLE:
                    return muzzleUpgrades.Count;
                case PART_BODY:
                    return bodyUpgrades.Count;
                case PART_SCOPE:
                    return scopeUpgrades.Count;
                case PART_MAGAZINE:
                    return magazineUpgrades.Count;
                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// if no param are given, then check all the part.
        /// </summary>
        public bool IsUpperLimit(string partName = "")
        {
            // With a part key, reports whether that part's level has reached the last entry index;
            // with the default empty name or any other name, reports whether all four have.
            // Example: scope level 3 with 4 entries is at the limit.
            switch (partName)
            {
                case PART_MUZZLE:
                    return GetPartLevel(PART_MUZZLE) >= muzzleUpgrades.Count - 1;
                case PART_BODY:
                    return GetPartLevel(PART_BODY) >= bodyUpgrades.Count - 1;
                case PART_SCOPE:
                    return GetPartLevel(PART_SCOPE) >= scopeUpgrades.Count - 1;
                case PART_MAGAZINE:
                    return GetPartLevel(PART_MAGAZINE) >= magazineUpgrades.Count - 1;
                default:
                    break;
            }

            return GetPartLevel(PART_MUZZLE) >= muzzleUpgrades.Count - 1
                && GetPartLevel(PART_BODY) >= bodyUpgrades.Count - 1
                && GetPartLevel(PART_SCOPE) >= scopeUpgrades.Count - 1
                && GetPartLevel(PART_MAGAZINE) >= magazineUpgrades.Count - 1;
        }

        public int PartLevelUpgrade(string partName)
        {
            // Raises a part's level by one, clamps it to Count - 1 and returns the new level.
            // Example: level 4 with 5 entries goes to 5 and back to 4, so a call at max changes
            // nothing. An unknown name returns 0 and changes nothing; the caller saves the change,
            // as FinishNow does through GameData.Update.
            switch (partName)
            {
                case PART_MUZZLE:
                    partMuzzleLevel++;
                    partMuzzleLevel = Mathf.Min(partMuzzleLevel, muzzleUpgrades.Count - 1);
                    return partMuzzleLevel;
                case PART_BODY:
                    partBodyLevel++;
                    partBodyLevel = Mathf.Min(partBodyLevel, bodyUpgrades.Count - 1);
                    return partBodyLevel;
                case PART_SCOPE:
                    partScopeLevel++;
                    partScopeLevel = Mathf.Min(partScopeLevel, scopeUpgrades.Count - 1);
                    return partScopeLevel;
                case PART_MAGAZINE:
                    partMagazineLevel++;
                    partMagazineLevel = Mathf.Min(partMagazineLevel, magazineUpgrades.Count - 1);
                    return partMagazineLevel;
                default:
                    break;
            }

            return 0;
        }
        
        public bool IsEquiped()
        {
            // Equipped means this ID matches any of the three equipped-slot preferences for
            // sniper, assault or pistol; the weapon's own type is not consulted.
            if (ID.Equals(Singleton<GameContext>.Instance.GetKvPref<string>("PLAYER_EQUIPED_SNIPER")))
            {
                return true;
            }

            if (ID.Equals(Singleton<GameContext>.Instance.GetKvPref<string>("PLAYER_EQUIPED_ASSUALT")))
            {
                return true;
            }

            if (ID.Equals(Singleton<GameContext>.Instance.GetKvPref<string>("PLAYER_EQUIPED_PISTOL")))
            {
                return true;
            }

            return false;
        }

		/// <returns><c>true</c>, if weapon is downloaded, <c>false</c> otherwise.</returns>
		/// <param name="onLoaded">use Action prevent get material null in loading thread first</param>
		public bool LoadWeapon(Action<AbsGun> onLoaded)
		{
			// On high system levels the model may come from a bundle found under model_id plus
			// _asl; without bundle data the local prefab in DIR_WEAPON_ALL is created right away.
			if (SysInfoManager.IsSysLevelHigh) {
				var data = AssetBundleLoader.Instance.GetAssetBundleData (model_id + "_asl");
				if(data == null)		//no need to download(无需要下载)
				{
					onLoaded(ResourcesProvider.InstantiateComponent<AbsGun>(DIR_WEAPON_ALL+model_id));
                    return true;
				}	
				else if(data !=null && AssetBundleLoader.Instance.Downloaded(data.assetBundleName))//check downloaded(检测已下载)
				{	
					// A downloaded bundle loads asynchronously, so onLoaded runs later, after this
					// method has already returned true. The asset path is the bundle prefix, the
					// bundle name without .assetbundle, a dot, then the asset name.
					ResourcesProvider.InstantiateCompAsync<AbsGun>(ResourcesProvider.BUNDLE_PREFIX + data.assetBundleName.Replace(".assetbundle", string.Empty) + "." + model_id + "_asl", gun => {
						//如果下载当前武器出错 异思处理 
						//或者濒联网本身出现错误加载出来的是空 
						if(gun == null)
						{
							// If the bundle yields no gun, a stock model is picked by whether
							// model_id contains sniper, assault or pistol; if none matches or that
							// model is also null, onLoaded is never called.
							if(model_id.Contains("sniper"))
							{
								gun = ResourcesProvider.InstantiateComponent<AbsGun>(DIR_WEAPON_ALL + "sniper_rifle_01_all");
							}else if(model_id.Contains("assault"))
							{
								gun = ResourcesProvider.InstantiateComponent<AbsGun>(DIR_WEAPON_ALL + "assault_body_01");
							}else if(model_id.Contains("pistol"))
							{
								gun = ResourcesProvider.InstantiateComponent<AbsGun>(DIR_WEAPON_ALL + "pistol_body_01");
							}

							if(gun != null)
							{
								onLoaded(gun);
							}
						}else
						{
							onLoaded(gun);
						}
					});
					return true;
				}
				else//need to download(需要下载)
				{
					//load black version
					string weaponPrefabName = string.Empty;
					// The bundle is known but not yet downloaded, so a black placeholder model for
					// the weapon's type is shown, and false tells the caller the real model still
					// needs downloading.
					switch(type)
					{
					case WeaponInfo.TYPE_ASSUALT:
						weaponPrefabName = "assault_body_black";
						break;
					case WeaponInfo.TYPE_PISTOL:
						weaponPrefabName = "pistol_body_black";
						break;
					case WeaponInfo.TYPE_SNIPER:
						weaponPrefabName = "sniper_rifle_black_all";
						break;
					}
					onLoaded(ResourcesProvider.InstantiateComponent<AbsGun>(DIR_WEAPON_ALL+weaponPrefabName));
					return false;
				}
			} else {
				// Low system levels skip bundles entirely and show one fixed local model per
				// weapon type.
				string weaponPrefabName = string.Empty;
				switch(type)
				{
				case WeaponInfo.TYPE_ASSUALT:
					weaponPrefabName = "assault_body_01";
					break;
				case WeaponInfo.TYPE_PISTOL:
					weaponPrefabName = "pistol_body_03";
					break;
				case WeaponInfo.TYPE_SNIPER:
					weaponPrefabName = "sniper_rifle_01_all";
					break;
				}
				
				onLoaded(ResourcesProvider.InstantiateComponent<AbsGun>(DIR_WEAPON_ALL+weaponPrefabName));
                return true;
			}
		}
        
        /// <summary>
        /// 显示武器模型
        /// </summary>
        /// <returns><c>true</c>, if weapon is downloaded, <c>false</c> otherwise.</returns>
		public bool LoadWeaponPart(string partPath, Action<GameObject> onLoaded)
        {
			if (SysInfoManager.IsSysLevelHigh) {
                // Same three cases as LoadWeapon, keyed by partPath plus _asl; local parts load
                // from DIR_WEAPON.
                var data = AssetBundleLoader.Instance.GetAssetBundleData(partPath + "_asl");
                if (data == null)
                {
                    //big-end is bundle weapon which no need to download(无需要下载)
                    GameObject go = ResourcesProvider.Instantiate<GameObject>(DIR_WEAPON + partPath);
                    onLoaded(go);
                    return true;
                }
                else if (data != null && AssetBundleLoader.Instance.Downloaded(data.assetBundleName))   //check downloaded(检测已下载)
                {
                    ResourcesProvider.InstantiateAsync<GameObject>(ResourcesProvider.BUNDLE_PREFIX + data.assetBundleName.Replace(".assetbundle", string.Empty) + "." + partPath + "_asl", go =>
                    {
                        onLoaded(go);
                    });
                    return true;
                }
                else//need to download(需要下载)
                {
                    // A part that still needs downloading produces onLoaded(null), so callers must
                    // handle a null GameObject here.
                    onLoaded(null);
                    return false;
                }
			} else {
				// Low levels replace the last character of partPath with 1. Example: muzzle_03
				// becomes muzzle_01.
				GameObject go = ResourcesProvider.Instantiate<GameObject>(DIR_WEAPON + partPath.Remove(partPath.Length-1) +"1");
				onLoaded(go);
                return true;
			}
        }
		
		public string Check(List<MissionInfo.RecommendInfo> recommendInfos)
		{
			// Returns the first part key that Check finds, taking the recommendations in list
			// order, or an empty string when none yields a part.
			for (int i = 0; i < recommendInfos.Count; i++) {
				var recommendInfo = recommendInfos[i];
				string part = Check(recommendInfo);
				if(!string.IsNullOrEmpty(part))
				{
					return part;
				}
			}
			
			return string.Empty;
		}
		
		public string Check(MissionInfo.RecommendInfo recommendInfo)
		{
			// Only the five stat keys below are handled; any other key returns an empty string.
			switch(recommendInfo.key)
			{
			case "KEY_DAMAGE":
				// A part is suggested only while the current stat is below the recommended value;
				// a stat that already meets it yields no suggestion.
				if(GetDamageCurrent() < recommendInfo.value)
				{
					string part = Check(GetDamageNext);
					if(!string.IsNullOrEmpty(part))
					{
						return part;
					}
				}
				break;
			case "KEY_RELOAD":
				if(GetReloadCurrent() < recommendInfo.value)
				{
					string part = Check(GetReloadNext);
					if(!string.IsNullOrEmpty(part))
					{
						return part;
					}
				}
				break;
			case "KEY_ZOOM":
				if(GetZoomCurrent() < recommendInfo.value)
				{
					string part = Check(GetZoomNext);
					if(!string.IsNullOrEmpty(part))
					{
						return part;
					}
				}
				break;
			case "KEY_STABILITY":
				if(GetStabilityCurrent() < recommendInfo.value)
				{
					string part = Check(GetStabilityNext);
					if(!string.IsNullOrEmpty(part))
					{
						return part;
					}
				}
				break;
			case "KEY_CART":
				if(GetCartCurrent() < recommendInfo.value)
				{
					string part = Check(GetCartNext);
					if(!string.IsNullOrEmpty(part))
					{
						return part;
					}
				}
				break;
			}
			
			return string.Empty;
		}
		
		public string GetNextPart(MissionInfo.RecommendInfo recommendInfo)
		{
			// Same key handling as Check(RecommendInfo), but without comparing to the recommended
			// value, so it suggests a part even when the stat already meets it.
			switch(recommendInfo.key)
			{
			case "KEY_DAMAGE":
				{
					var part = Check(GetDamageNext);
					if(!string.IsNullOrEmpty(part))
					{
						return part;
					}
				}
				break;
			case "KEY_RELOAD":
				{
					var part = Check(GetReloadNext);
					if(!string.IsNullOrEmpty(part))
					{
						return part;
					}
				}
				break;
			case "KEY_ZOOM":
				{
					var part = Check(GetZoomNext);
					if(!string.IsNullOrEmpty(part))
					{
						return part;
					}
				}
				break;
			case "KEY_STABILITY":
				{
					var part = Check(GetStabilityNext);
					if(!string.IsNullOrEmpty(part))
					{
						return part;
					}
				}
				break;
			case "KEY_CART":
				{
					var part = Check(GetCartNext);
					if(!string.IsNullOrEmpty(part))
					{
						return part;
					}
				}
				break;
			}
			
			return string.Empty;
		}
		
		public string Check(Func<string, int> f)
		{
			// Tries parts in the order muzzle, body, scope, magazine and returns the first whose
			// next-level entry has a positive value for the stat f reads. Example:
			// Check(GetZoomNext) returns scope when muzzle and body have zoom 0 and scope has 3.
			// Every part list must be non-null, since f reads through GetWeaponUpgradeNext.
			if(f(PART_MUZZLE) > 0)
			{
				return PART_MUZZLE;
			}
			
			if(f(PART_BODY) > 0)
			{
				return PART_BODY;
			}
			
			if(f(PART_SCOPE) > 0)
			{
				return PART_SCOPE;
			}
			
			if(f(PART_MAGAZINE) > 0)
			{
				return PART_MAGAZINE;
			}
			
			return string.Empty;
		}

        //returns是否为VIP枪
        public bool IsVIP()
        {
            return VIP > 0;
        }

        public bool IsVIPInavailable()
        {
            // The weapon is locked when its VIP value exceeds GameData's current VIP index.
            // Example: VIP 3 with index 2 is unavailable; with index 3 it is available.
            return VIP > 0 && VIP > GameData.Instance.GetCurrentVipInfoIndex();
        }

        /// <summary>
        /// upgrade the weaponpart up
        /// </summary>
        /// <param name="partName"></param>
        /// <returns> true: upgrade now, false: others</returns>
        public bool Upgrade(string partName)
        {
            // A part already in its upgrade timer is not charged again; the call becomes an
            // attempt to finish that timer early.
            if (IsUpgrading(partName))
            {
                return FinishNow(partName);
            }

            // Looks up the next-level entry from GameData by ID, part and level + 1; an entry must
            // exist here, as its price fields are read directly.
            WeaponUpgrade weaponUpgrade = GameData.Instance.GetWeaponUpgrade(ID, partName, GetPartLevel(partName) + 1);

            if (GameData.Instance.GetItemInfo(weaponUpgrade.price_type).count >= weaponUpgrade.price)
            {
                // Pays the full price, then starts a background timer keyed by the upgrade's ID
                // for its cooldown and tagged with partName; the part level is not raised here, so
                // true means only that the timer started.
                GameData.Instance.UpdateItemInfo(weaponUpgrade.price_type, -weaponUpgrade.price, true);
                TimeProvider.Instance.AddOrUpdateBgTimer(weaponUpgrade.ID, 0, 0, weaponUpgrade.GetCd(), partName);
                Singleton<GameContext>.Instance.st_weapon_upgrade++;
                return true;
            }

            // Too little of the price item: nothing is charged and no timer starts.
            return false;
        }

        public bool IsUpgrading(string partName)
        {
            // The next-level entry decides whether this part is mid-upgrade; with no such entry it
            // reports false.
            WeaponUpgrade weaponUpgrade = GameData.Instance.GetWeaponUpgrade(ID, partName, GetPartLevel(partName) + 1);
            if (weaponUpgrade != null)
            {
                return weaponUpgrade.IsUpgrading();
            }
            return false;
        }

        public bool FinishNow(string partName)
        {
            WeaponUpgrade weaponUpgrade = GameData.Instance.GetWeaponUpgrade(ID, partName, GetPartLevel(partName) + 1);
            if (weaponUpgrade != null)
            {
                // Early finishing applies only while the timer for that upgrade exists and is not
                // done.
                TimeProvider.BgTimer timer = TimeProvider.Instance.GetBgTimer(weaponUpgrade.ID);
                if (timer != null && !timer.IsDone())
                {
                    ItemInfo priceItemInfo = GameData.Instance.GetItemInfo(weaponUpgrade.GetCdPriceType());
                    Debug.Log("+++ finish price: " + priceItemInfo.count);
                    // A zero or negative finish price means the player finishes by watching a
                    // video ad: the level rise, save and timer removal run in the ad callback, and
                    // true is returned at once, before the ad has been watched.
                    if (weaponUpgrade.GetCdPrice() <= 0)
                    {
						Adunion4Unity.Instance.ShowVideoAd("28");
						AdVedioCallBack.Instance.SetCallback(id =>
						{
							PartLevelUpgrade(partName);
							GameData.Instance.Update<WeaponInfo>(this);
							TimeProvider.Instance.RemoveBgTimer(weaponUpgrade.ID);
						});
                        return true;
                    }
                    else if (priceItemInfo.count >= weaponUpgrade.GetCdPrice())
                    {
                        // Otherwise the finish price is taken from the item that GetCdPriceType
                        // names, then the level is raised, the record is saved through GameData
                        // and the timer is removed.
                        GameData.Instance.UpdateItemInfo(priceItemInfo.ID, -weaponUpgrade.GetCdPrice(), true);
                        PartLevelUpgrade(partName);
                        GameData.Instance.Update<WeaponInfo>(this);
                        TimeProvider.Instance.RemoveBgTimer(weaponUpgrade.ID);
                        return true;
                    }

                }
            }
            // False when there is no entry, no running timer, or too little of the price item.
            return false;
        }

        public int GetPartLevelUpgradeTime(string partName)
        {
            // Reports the cooldown of the next-level entry for the part; the entry must exist.
            WeaponUpgrade weaponUpgrade = GameData.Instance.GetWeaponUpgrade(ID, partName, GetPartLevel(partName) + 1);
            return weaponUpgrade.GetCd();
        }
    }
}
