/*
 * Serves every sheet table through one IOrm and keeps the player's state beside it. Init must run
 * first with the IOrm. It clears the per-type cache, registers the background-timer handler, fills
 * empty equip slots, refreshes the weapon statistics and resets the daily challenges on a new day.
 * SelectAll loads a table on its first request and returns that same list on every later call.
 * Item changes go through UpdateItemInfo, which saves, updates GameContext statistics and posts
 * the item. Weapon figures are derived by WeaponInfoCalc on the held objects and summed by
 * CountWeapons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Legion;
using Random = UnityEngine.Random;

namespace jalriNor.Excel
{
    /// <summary>
    /// The game's data and the player's state. Each table is loaded once and its rows handed out as the same
    /// objects; Update writes a row back. Item changes post the ItemInfo; ended background timers of energy
    /// and of part upgrades are completed here.
    /// </summary>
    public class GameData : Singleton<GameData>
    {
        /// <summary>
        /// Indexed by slot - 1. Init matches slot to WeaponInfo.type, so slot 1 is type 1, and so
        /// on up to 3.
        /// </summary>
        private static readonly string[] EQUIP_KEYS = { "PLAYER_EQUIPED_SNIPER", "PLAYER_EQUIPED_ASSUALT", "PLAYER_EQUIPED_PISTOL" };

        private IOrm orm;
        /// <summary>
        /// Keyed by row type and holding the List&lt;T&gt; from the orm. Every caller of SelectAll
        /// shares these lists and their row objects, so a changed field is seen everywhere at once,
        /// while Update only persists it.
        /// </summary>
        private readonly Dictionary<Type, IList> tables = new Dictionary<Type, IList>();

        public void Init(IOrm orm)
        {
            this.orm = orm;
            // Dropping the cache makes every table reload from the new orm on its next request.
            tables.Clear();
            // The handler is removed before it is added again, so a repeated Init does not add a
            // second registration of the same handler.
            DoodleLegion.Instance.EventUnregister<TimeProvider.BgTimer>(OnBgTimer);
            DoodleLegion.Instance.EventRegister<TimeProvider.BgTimer>(OnBgTimer);
            // Each slot starts with the first owned weapon of its type.
            for (int slot = 1; slot <= EQUIP_KEYS.Length; slot++)
            {
                // Find returns the first match in table order, so with two owned snipers the
                // earlier row wins.
                WeaponInfo weapon = SelectAll<WeaponInfo>().Find(w => w.type == slot && w.IsOwned());
                // The pref is written only when none is stored, so an equipped choice survives
                // restarts. A slot with no owned weapon stays unset.
                if (weapon != null && GameContext.Instance.GetKvPref<string>(EQUIP_KEYS[slot - 1]) == null)
                {
                    GameContext.Instance.SetKvPref(EQUIP_KEYS[slot - 1], weapon.ID);
                }
            }
            // Run after the equip loop so st_weapon_owned and st_highest_rating hold values before
            // any screen reads them.
            CountWeapons();
            // On a new calendar day the daily challenges and the daily mission start afresh.
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // On a first run the pref is null, so this counts as a new day and the reset runs.
            if (GameContext.Instance.GetKvPref<string>("DAILY_CHALLENGE_DAY") != today)
            {
                GameContext.Instance.SetKvPref("DAILY_CHALLENGE_DAY", today);
                GameContext.Instance.daily_mission_complete = false;
                foreach (DailyChallengeInfo challenge in SelectAll<DailyChallengeInfo>())
                {
                    challenge.is_rewarded = false;
                    Update(challenge);
                }
            }
        }

        public List<T> SelectAll<T>() where T : new()
        {
            IList rows;
            // Nothing is cached before Init, and with no orm set, the first load of any table
            // throws.
            if (!tables.TryGetValue(typeof(T), out rows))
            {
                tables[typeof(T)] = rows = orm.SelectAll<T>();
            }
            // The cast holds because the entry was stored under typeof(T) from orm.SelectAll<T>.
            return (List<T>)rows;
        }

        public void Update<T>(T row)
        {
            // The cached object is already the changed one, so only the database needs writing.
            orm.Update(row);
            // A weapon is written back when an upgrade of it ends.
            if (row is WeaponInfo)
            {
                CountWeapons();
            }
        }

        private void OnBgTimer(TimeProvider.BgTimer timer)
        {
            // Events for timers that are still running are ignored here.
            if (!timer.IsDone())
            {
                return;
            }
            if (timer.key == "TIMER_ENERGY")
            {
                // One unit, and one more for each whole period since the timer ended, up to the limit.
                ItemInfo energy = GetItemInfo("item03");
                // For example, with energy_cd 300 and a timer that ended 700 seconds ago, 700 /
                // 300 gives 2, so 3 units. Math.Max keeps the divisor at least 1.
                int units = 1 + (int)((DateTime.Now - timer.end).TotalSeconds / Math.Max(1, GameContext.Instance.energy_cd));
                // With count 8 and limit 10, 3 units add only 2. With count already above the
                // limit, the Min turns negative and the Max makes it 0.
                UpdateItemInfo(energy.ID, Math.Max(0, Math.Min(units, energy.count_limit - energy.count)), true);
                // Below the limit the same timer runs again, so the listeners after this one keep a running timer.
                if (IsEnergyFull())
                {
                    TimeProvider.Instance.RemoveBgTimer(timer.key);
                }
                else
                {
                    // The timer is added again with energy_cd as its third time argument and the
                    // same tag.
                    TimeProvider.Instance.AddOrUpdateBgTimer(timer.key, 0, 0, GameContext.Instance.energy_cd, timer.tag);
                }
                return;
            }
            // Any other finished timer is looked up as a WeaponUpgrade row id, and its tag names
            // the part. Keys matching no row are ignored.
            WeaponUpgrade upgrade = SelectAll<WeaponUpgrade>().Find(u => u.ID == timer.key);
            if (upgrade != null)
            {
                WeaponInfo weapon = GetWeaponInfo(upgrade.weapon_id);
                // The part level is raised before WeaponInfoCalc so the recomputed stats include
                // the new level. Update then writes the weapon and recounts ratings, and only
                // after that is the timer removed.
                weapon.PartLevelUpgrade(timer.tag);
                Update(WeaponInfoCalc(weapon));
                TimeProvider.Instance.RemoveBgTimer(timer.key);
            }
        }

        // Items

        public ItemInfo GetItemInfo(string itemId)
        {
            // Returns null for an unknown id. UpdateItemInfo, IsEnergyFull and the energy methods
            // dereference the result without checking.
            return SelectAll<ItemInfo>().Find(i => i.ID == itemId);
        }

        /// <summary>Adds delta to the item, writes it back when save, and posts it.</summary>
        public void UpdateItemInfo(string itemId, int delta, bool save)
        {
            ItemInfo item = GetItemInfo(itemId);
            // No clamp is applied: count can fall below zero or rise past count_limit.
            item.count += delta;
            if (save)
            {
                Update(item);
            }
            if (itemId == "item02" && delta < 0)
            {
                // delta is negative here, so spending 50 gold adds 50 to st_gold_spent.
                GameContext.Instance.st_gold_spent -= delta;
            }
            // A weapon is also an item with the same id, so changing its count, as a purchase
            // does, recounts owned weapons.
            if (SelectAll<WeaponInfo>().Exists(w => w.ID == itemId))
            {
                CountWeapons();
            }
            // Posted last, so listeners see the saved count and the updated statistics.
            DoodleLegion.Instance.EventPost(item);
        }

        public bool IsEnergyFull()
        {
            ItemInfo energy = GetItemInfo("item03");
            return energy.count >= energy.count_limit;
        }

        /// <summary>The missing energy units times the energy item's price_count.</summary>
        public int GetEnergyCostCount()
        {
            ItemInfo energy = GetItemInfo("item03");
            // For example, limit 10, count 7 and price_count 5 cost 15. A count at or above the
            // limit costs 0.
            return Math.Max(0, energy.count_limit - energy.count) * energy.price_count;
        }

        public bool FillEnergy()
        {
            ItemInfo energy = GetItemInfo("item03");
            int cost = GetEnergyCostCount();
            if (GetItemInfo(energy.price).count < cost)
            {
                return false;
            }
            UpdateItemInfo(energy.price, -cost, true);
            // The amount is computed again here rather than taken from cost / price_count.
            UpdateItemInfo(energy.ID, Math.Max(0, energy.count_limit - energy.count), true);
            return true;
        }

        // Level and VIP: the last row whose threshold the player has reached.

        private static int Reached<T>(List<T> rows, Func<T, int> threshold, int value)
        {
            int i = 0;
            // Rows must be sorted by ascending threshold. Index 0 is returned even when value is
            // below the first threshold. With thresholds 0, 100, 250 and value 120, the loop stops
            // at index 1.
            while (i + 1 < rows.Count && threshold(rows[i + 1]) <= value)
            {
                i++;
            }
            return i;
        }

        public Levelup GetCurrentLevelup()
        {
            List<Levelup> levels = SelectAll<Levelup>();
            return levels[Reached(levels, l => l.exp, GetItemInfo("itemexp").count)];
        }

        /// <summary>The level after the current one; the top level is its own next.</summary>
        public Levelup GetNextLevelup()
        {
            List<Levelup> levels = SelectAll<Levelup>();
            // IndexOf finds the current level by reference, which works because SelectAll hands
            // out the same row objects.
            return levels[Math.Min(levels.Count - 1, levels.IndexOf(GetCurrentLevelup()) + 1)];
        }

        public float GetLevelupProgress()
        {
            Levelup current = GetCurrentLevelup();
            Levelup next = GetNextLevelup();
            // With current.exp 100, next.exp 250 and 175 experience, progress is 75 / 150 = 0.5.
            // At the top level current and next are one object, giving 1.
            return current == next ? 1f : (GetItemInfo("itemexp").count - current.exp) * 1f / (next.exp - current.exp);
        }

        public List<VipInfo> GetVipInfos()
        {
            return SelectAll<VipInfo>();
        }

        public int GetCurrentVipInfoIndex()
        {
            return Reached(GetVipInfos(), v => v.vip_point, GameContext.Instance.st_vippoint);
        }

        public VipInfo GetCurrentVipInfo()
        {
            return GetVipInfoOffset(GetCurrentVipInfoIndex());
        }

        public VipInfo GetNextVipInfo()
        {
            return GetVipInfoOffset(GetCurrentVipInfoIndex() + 1);
        }

        /// <summary>The tier at offset, clamped to the tiers there are.</summary>
        public VipInfo GetVipInfoOffset(int offset)
        {
            List<VipInfo> vips = GetVipInfos();
            return vips[Math.Max(0, Math.Min(vips.Count - 1, offset))];
        }

        public string GetVipName()
        {
            // The tier name is its index as text, so the third tier is "2".
            return GetCurrentVipInfoIndex().ToString();
        }

        public void VipReward()
        {
            VipInfo vip = GetCurrentVipInfo();
            UpdateItemInfo(vip.daily_extra_id, vip.daily_extra_count, true);
        }

        public DailyRewardInfo GetDailyRewardInfo(int dayIndex)
        {
            // dayIndex is a 0-based position in table order, and an out-of-range index throws.
            return SelectAll<DailyRewardInfo>()[dayIndex];
        }

        // Weapons and paints

        public WeaponInfo GetWeaponInfo(string weaponId)
        {
            WeaponInfo weapon = SelectAll<WeaponInfo>().Find(w => w.ID == weaponId);
            // A null or unknown id matches nothing and gives null, as for an unset equip slot.
            return weapon == null ? null : WeaponInfoCalc(weapon);
        }

        /// <summary>Fills the part lists, the stats the part levels add, the stats with every part at the top, and the paint.</summary>
        public WeaponInfo WeaponInfoCalc(WeaponInfo w)
        {
            // The held WeaponInfo itself is filled and returned, so the derived fields persist on
            // the cached object between calls.
            List<WeaponUpgrade> upgrades = SelectAll<WeaponUpgrade>().FindAll(u => u.weapon_id == w.ID);
            w.muzzleUpgrades = upgrades.FindAll(u => u.part == WeaponInfo.PART_MUZZLE);
            w.bodyUpgrades = upgrades.FindAll(u => u.part == WeaponInfo.PART_BODY);
            w.scopeUpgrades = upgrades.FindAll(u => u.part == WeaponInfo.PART_SCOPE);
            w.magazineUpgrades = upgrades.FindAll(u => u.part == WeaponInfo.PART_MAGAZINE);
            int[] upgraded = new int[6];
            int[] max = new int[6];
            foreach (WeaponUpgrade u in upgrades)
            {
                // The array order fixes the indices used below: 0 damage, 1 reload, 2 zoom, 3
                // stability, 4 cart, 5 rating.
                int[] adds = { u.damage, u.reload, u.zoom, u.stability, u.cart, u.rating };
                for (int i = 0; i < adds.Length; i++)
                {
                    max[i] += adds[i];
                    // A row counts once its level is at or below the part's level. With part level
                    // 2 and rows of levels 1, 2 and 3 adding 5, 5 and 10 damage, damageUpgraded is
                    // 10 while the max adds 20.
                    upgraded[i] += u.level <= w.GetPartLevel(u.part) ? adds[i] : 0;
                }
            }
            w.damageUpgraded = upgraded[0];
            w.reloadUpgraded = upgraded[1];
            w.zoomUpgraded = upgraded[2];
            w.stabilityUpgraded = upgraded[3];
            w.cartUpgraded = upgraded[4];
            w.ratingUpgraded = upgraded[5];
            w.damageMax = w.damage + max[0];
            w.reloadMax = w.reload + max[1];
            w.zoomMax = w.zoom + max[2];
            w.stabilityMax = w.stability + max[3];
            w.cartMax = w.cart + max[4];
            w.ratingMax = w.rating_init + max[5];
            w.paintInfo = GetPaintInfoByWeapon(w.ID);
            w.asName = w.model_id + "_asl";
            // An existing array is kept, and a null one becomes an empty array.
            w.partAsNames = w.partAsNames ?? new string[0];
            return w;
        }

        // The player's weapon figures: how many weapons are owned, and the best current rating among them.
        private void CountWeapons()
        {
            int owned = 0;
            int best = 0;
            foreach (WeaponInfo weapon in SelectAll<WeaponInfo>())
            {
                if (weapon.IsOwned())
                {
                    owned++;
                    // The rating is taken after WeaponInfoCalc so it includes the part upgrades.
                    best = Math.Max(best, WeaponInfoCalc(weapon).GetRatingCurrent());
                }
            }
            GameContext.Instance.st_weapon_owned = owned;
            GameContext.Instance.st_highest_rating = best;
        }

        public WeaponUpgrade GetWeaponUpgrade(string weaponId, string partName, int level)
        {
            return SelectAll<WeaponUpgrade>().Find(u => u.weapon_id == weaponId && u.part == partName && u.level == level);
        }

        /// <summary>slot 1..3: the equipped sniper, assault rifle or pistol.</summary>
        public WeaponInfo GetEquipedWeaponInfo(int slot)
        {
            // A slot outside 1 to 3 throws. An unset slot passes null and gets null back.
            return GetWeaponInfo(GameContext.Instance.GetKvPref<string>(EQUIP_KEYS[slot - 1]));
        }

        /// <summary>A random weapon of the type that the player does not own, or null.</summary>
        public WeaponInfo RandomRecommendWeaponInfo(int weaponType)
        {
            List<WeaponInfo> weapons = SelectAll<WeaponInfo>().FindAll(w => w.type == weaponType && !w.IsOwned());
            // Random.Range with ints excludes the upper bound, so every index from 0 to Count - 1
            // can be chosen.
            return weapons.Count == 0 ? null : WeaponInfoCalc(weapons[Random.Range(0, weapons.Count)]);
        }

        public PaintInfo GetPaintInfo(string paintId)
        {
            return SelectAll<PaintInfo>().Find(p => p.ID == paintId);
        }

        public List<PaintInfo> GetPaintInfos(string weaponId)
        {
            return SelectAll<PaintInfo>().FindAll(p => p.weapon_id == weaponId);
        }

        public PaintInfo GetPaintInfoByWeapon(string weaponId)
        {
            // Only the first paint of the weapon in table order is returned.
            return SelectAll<PaintInfo>().Find(p => p.weapon_id == weaponId);
        }

        // Offers

        public LtoInfo GetLtoInfo(string ltoId)
        {
            return SelectAll<LtoInfo>().Find(l => l.ID == ltoId);
        }

        public LtoInfo GetLtoInfoByKey(string key)
        {
            return SelectAll<LtoInfo>().Find(l => l.key == key);
        }

        public List<LtoInfo> GetOfferingLtoInfos()
        {
            return SelectAll<LtoInfo>().FindAll(l =>
            {
                // Calling Init on each row while filtering ends expired offers, which writes and
                // posts them, so reading the offer list also expires offers.
                l.Init();
                return l.is_offering;
            });
        }

        public List<LtoInfo> GetOfferingLtoInfosWithoutWeapon()
        {
            // Keeps offers whose key is not a weapon id.
            return GetOfferingLtoInfos().FindAll(l => GetWeaponInfo(l.key) == null);
        }

        public bool IsOffering(int ltoKind)
        {
            return GetOfferingLtoInfos().Exists(l => l.kind == ltoKind);
        }

        public LtoInfo RandomLtoInfo(int ltoKind)
        {
            // Only offers not currently running are candidates.
            List<LtoInfo> ltos = SelectAll<LtoInfo>().FindAll(l => l.kind == ltoKind && !l.is_offering);
            return ltos.Count == 0 ? null : ltos[Random.Range(0, ltos.Count)];
        }

        /// <summary>New items with the offer's contents.</summary>
        public List<ItemInfo> GetItemInfos(LtoInfo lto)
        {
            List<ItemInfo> items = new List<ItemInfo>();
            foreach (string pair in lto.items.Split(','))
            {
                // Each pair must be "id:count" with an existing item id and an integer count.
                string[] kv = pair.Split(':');
                ItemInfo item = GetItemInfo(kv[0]);
                // New objects are built, so the counts shown for an offer never change the items
                // the player holds.
                items.Add(new ItemInfo { ID = item.ID, name = item.name, icon = item.icon, count = int.Parse(kv[1]) });
            }
            return items;
        }

        /// <summary>
        /// A USD offer starts the platform purchase, which grants nothing by itself. Any other offer is paid in
        /// its price item, if the player has enough, and then grants its items and ends.
        /// </summary>
        public bool BuyLtoInfo(LtoInfo lto)
        {
            if (lto.price == "USD")
            {
                DoodlePlatform.Purchase(lto.product_index);
                // true here means only that the purchase was started.
                return true;
            }
            if (GetItemInfo(lto.price).count < lto.price_count)
            {
                return false;
            }
            // The price is paid first, then the items are granted, and Offering(false) removes the
            // timer, saves the offer and posts it.
            UpdateItemInfo(lto.price, -lto.price_count, true);
            GetItemInfos(lto).ForEach(i => UpdateItemInfo(i.ID, i.count, true));
            lto.Offering(false);
            return true;
        }

        // Guides, achievements, daily challenges

        public GuideInfo GetAvailableGuideInfo(string stateName)
        {
            // The first guide in table order that is not done for the panel, or null.
            return SelectAll<GuideInfo>().Find(g => g.state == stateName && !g.isDone);
        }

        public void TriggerGuideInfo(GuideInfo guideInfo)
        {
            guideInfo.isDone = true;
            Update(guideInfo);
        }

        public List<AchievementInfo> GetAchievementInfos()
        {
            return SelectAll<AchievementInfo>();
        }

        public bool IsAvailableAchievement()
        {
            return GetAchievementInfos().Exists(a => a.IsAvailable());
        }

        public List<DailyChallengeInfo> GetDailyChallenges()
        {
            return SelectAll<DailyChallengeInfo>();
        }

        public bool IsAvailableDailyChallenge()
        {
            return GetDailyChallenges().Exists(d => d.IsAvailable());
        }

        // Missions

        public bool IsMissionUnlock(string missionKey)
        {
            MissionInfo mission = SelectAll<MissionInfo>().Find(m => m.ID == missionKey);
            // An unknown key counts as locked.
            return mission != null && !mission.is_locked;
        }

        /// <summary>The mission after current in its group, or null.</summary>
        public MissionInfo GetNextMissionInfo(MissionInfo current)
        {
            List<MissionInfo> missions = SelectAll<MissionInfo>();
            int index = missions.FindIndex(m => m.ID == current.ID);
            // Missions after current in table order are searched for the same group. With A(g1),
            // B(g2) and C(g1), the next of A is C.
            return missions.Find(m => missions.IndexOf(m) > index && m.mission_group == current.mission_group);
        }

        public List<SpawnInfo> GetSpawnInfos(string missionId)
        {
            return SelectAll<SpawnInfo>().FindAll(s => s.mission_id == missionId);
        }
    }
}
