/*
 * Seeds and upgrades two fixed lookup tables, FestivalInfo and EventInfo, through raw SQL on the
 * SQLite helper inside the IOrm. Each method has two paths. If its table is missing, it creates
 * the table and bulk-writes every row inside one begin/end batch. If the table exists but DbInfo
 * is missing or stores a version below GetVersion(), it checks each row by ID and inserts it or
 * overwrites it in place. The two tables are linked by IDs: a FestivalInfo row's event_ids lists
 * EventInfo IDs, so renaming an event means editing both methods.
 */
using UnityEngine;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.YxSqlite;
using Debug = UnityEngine.Debug;

namespace jalriNor.Excel
{
    public partial class SniperGenerator : Generator
    {
        /// <summary>
        /// Takes the ORM abstraction but needs the YxSqliteOrmHelper implementation for its raw-SQL
        /// paths. When the table exists and the version is current, it does nothing.
        /// </summary>
        public void GenerateFestivalInfo(IOrm sqliteHelper)
        {
            // The table-existence check decides between a fresh seed and an upgrade, so a new
            // database never takes the per-row existence queries below.
            if (!sqliteHelper.IsTableExist<FestivalInfo>())
            {
                // The schema comes from the FestivalInfo type's mapping in the ORM. The REPLACE
                // statements below must name only columns that mapping creates.
                sqliteHelper.CreateTable<FestivalInfo>();

                // The cast throws InvalidCastException if the IOrm passed in is any other
                // implementation.
                var sqliteDbHelper = ((YxSqliteOrmHelper) sqliteHelper).sqliteHelper;

                // "begin" opens a SQLite transaction and "end" commits it, so both inserts land in
                // one commit. If a statement throws, control skips the matching "end".
                sqliteDbHelper.ExecuteNonQuery("begin");

                // On a table created just above there is nothing to conflict with, so REPLACE acts
                // as a plain insert. Its event_ids lists EventInfo_01 and EventInfo_02, which
                // GenerateEventInfo seeds.
                sqliteDbHelper.ExecuteQuery("REPLACE INTO FestivalInfo(ID, name, description, icon1, icon2, event_ids, package_ids) VALUES ('FestivalInfo_01', 'EASTER', '[be47fb]EASTER SPECIAL EVENTS[-]', 'UI/2_all_02.im_easter_01', 'UI/2_all_02.im_easter_02', 'EventInfo_01,EventInfo_02', 'Easter_01')");
                // event_ids here covers EventInfo_03 to EventInfo_06, the four rows
                // GenerateEventInfo groups as the second set.
                sqliteDbHelper.ExecuteQuery("REPLACE INTO FestivalInfo(ID, name, description, icon1, icon2, event_ids, package_ids) VALUES ('FestivalInfo_02', 'WORLD CUP', '[decf9d]SOCCER 2018[-]', 'UI/worldcup.im_mission_worldcup', 'UI/worldcup.im_worldcup', 'EventInfo_03,EventInfo_04,EventInfo_05,EventInfo_06', 'Soccer_01')");

                // Commits the batch opened by "begin".
                sqliteDbHelper.ExecuteNonQuery("end");
            }
            else if (!sqliteHelper.IsTableExist<DbInfo>() ||
                     int.Parse(sqliteHelper.SelectAll<DbInfo>()[0].value) < this.GetVersion())
            {
                // Reached only for an existing table. The upgrade runs when DbInfo is absent or
                // its first row's value, parsed as int, is below GetVersion(). For example, a
                // stored "3" against GetVersion() 4 runs it, while 4 against 4 skips it. int.Parse
                // throws on non-numeric text, and an empty DbInfo throws on the [0] index.
                var sqliteDbHelper = ((YxSqliteOrmHelper) sqliteHelper).sqliteHelper;

                // Wraps the existence checks and the writes for both rows in one transaction.
                sqliteDbHelper.ExecuteNonQuery("begin");

                // SELECT EXISTS returns one row with one cell holding 0 or 1, so Rows[0][0] is
                // always present.
                var result = sqliteDbHelper.ExecuteQuery(
                    "SELECT EXISTS(SELECT * FROM FestivalInfo WHERE ID='FestivalInfo_01')");
                // Unboxing to long requires the cell to hold an Int64. A 0 means the row is absent
                // and gets inserted, and any other value leads to an UPDATE of the existing row.
                if ((long) result.Rows[0][0] == 0)
                {
                    sqliteDbHelper.ExecuteQuery(
                        "REPLACE INTO FestivalInfo(ID, name, description, icon1, icon2, event_ids, package_ids) VALUES ('FestivalInfo_01', 'EASTER', '[be47fb]EASTER SPECIAL EVENTS[-]', 'UI/2_all_02.im_easter_01', 'UI/2_all_02.im_easter_02', 'EventInfo_01,EventInfo_02', 'Easter_01')");
                }
                else
                {
                    // Rewrites every column, ID included, so an existing row ends identical to the
                    // seed values. Editing a value therefore means changing both the REPLACE and
                    // the UPDATE text.
                    sqliteDbHelper.ExecuteQuery(
                        "UPDATE FestivalInfo SET ID='FestivalInfo_01', name='EASTER', description='[be47fb]EASTER SPECIAL EVENTS[-]', icon1='UI/2_all_02.im_easter_01', icon2='UI/2_all_02.im_easter_02', event_ids='EventInfo_01,EventInfo_02', package_ids='Easter_01' WHERE ID='FestivalInfo_01'");
                }

                // Reuses result for the second ID. Each row is checked on its own, so one present
                // row and one missing row are handled independently.
                result = sqliteDbHelper.ExecuteQuery(
                    "SELECT EXISTS(SELECT * FROM FestivalInfo WHERE ID='FestivalInfo_02')");
                if ((long) result.Rows[0][0] == 0)
                {
                    sqliteDbHelper.ExecuteQuery(
                        "REPLACE INTO FestivalInfo(ID, name, description, icon1, icon2, event_ids, package_ids) VALUES ('FestivalInfo_02', 'WORLD CUP', '[decf9d]SOCCER 2018[-]', 'UI/worldcup.im_mission_worldcup', 'UI/worldcup.im_worldcup', 'EventInfo_03,EventInfo_04,EventInfo_05,EventInfo_06', 'Soccer_01')");
                }
                else
                {
                    sqliteDbHelper.ExecuteQuery(
                        "UPDATE FestivalInfo SET ID='FestivalInfo_02', name='WORLD CUP', description='[decf9d]SOCCER 2018[-]', icon1='UI/worldcup.im_mission_worldcup', icon2='UI/worldcup.im_worldcup', event_ids='EventInfo_03,EventInfo_04,EventInfo_05,EventInfo_06', package_ids='Soccer_01' WHERE ID='FestivalInfo_02'");
                }

                // Commits the FestivalInfo upgrade batch.
                sqliteDbHelper.ExecuteNonQuery("end");
            }
        }

        /// <summary>
        /// Same create-or-upgrade flow as GenerateFestivalInfo, over six EventInfo rows. The
        /// upgrade path also adds the event_group column when an older table lacks it.
        /// </summary>
        public void GenerateEventInfo(IOrm sqliteHelper)
        {
            // Only a missing table takes the bulk-seed path. An existing table falls through to
            // the version check.
            if (!sqliteHelper.IsTableExist<EventInfo>())
            {
                // The column list of the REPLACE statements, event_group included, has to match
                // what the ORM creates from the EventInfo type.
                sqliteHelper.CreateTable<EventInfo>();

                var sqliteDbHelper = ((YxSqliteOrmHelper) sqliteHelper).sqliteHelper;

                // Groups the six inserts into one committed transaction.
                sqliteDbHelper.ExecuteNonQuery("begin");

                // Each condition threshold matches the mission count shown in the description:
                // here 25, the next row 30, then 20, 25, 25 and 30. Change the description and the
                // condition together. Rows 01 and 02 share the same three Easter mission IDs in
                // event_params.
                sqliteDbHelper.ExecuteQuery("REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_01', 'Easter 01', 'Complete all [ffff00]25 MISSIONS[-] to get the new easter pistol for free.\n[ffff00]REWARD: PISTOL  MAX RATE:230[-]', 'UI/2_all_02.pack_easter01', 1, '', 'MissionInfo_Easter_01,MissionInfo_Easter_02,MissionInfo_Easter_03', '3/27/2018 12:00:00 AM', 192, 'st_easter_event1_complete>=25', 'WeaponInfo_19', 1)");
                sqliteDbHelper.ExecuteQuery("REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_02', 'Easter 02', 'Complete all [ffff00]30 MISSIONS[-] to get the new easter sniper rifle for free.\n[ffff00]REWARD: SNIPER  MAX RATE:315[-]', 'UI/2_all_02.pack_easter02', 1, '', 'MissionInfo_Easter_01,MissionInfo_Easter_02,MissionInfo_Easter_03', '4/4/2018 12:00:00 AM', 192, 'st_easter_event2_complete>=30', 'WeaponInfo_17', 1)");
                // Rows 03 to 06 share the three Soccer mission IDs. event_group is 'GROUP MATCH'
                // for 03 and 04 and 'FINAL' for 05 and 06, while the Easter rows use an empty
                // string.
                sqliteDbHelper.ExecuteQuery("REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_03', '[decf9d]1st Group[-]', '[b09847]Complete all [-][fdf3cf]20 MISSIONS[-] [b09847]to get the GER 2018 for free.[-]\n[fdf3cf]PISTOL: GER 2018  MAX RATE: 143[-]', 'UI/worldcup.im_wc_1', 1, 'GROUP MATCH', 'MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', '6/13/2018 12:00:00 AM', 216, 'st_soccer_event1_complete>=20', 'WeaponInfo_26', 1)");
                sqliteDbHelper.ExecuteQuery("REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_04', '[decf9d]2nd Group[-]', '[b09847]Complete all [-][fdf3cf]25 MISSIONS[-][b09847] to get the BRA 2018 for free.[-]\n[fdf3cf]SNIPER: BRA 2018  MAX RATE: 221[-]', 'UI/worldcup.im_wc_2', 1, 'GROUP MATCH', 'MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', '6/22/2018 12:00:00 AM', 168, 'st_soccer_event2_complete>=25', 'WeaponInfo_23', 1)");
                sqliteDbHelper.ExecuteQuery("REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_05', '[decf9d]Semi-Final[-]', '[b09847]Complete all [-][fdf3cf]25 MISSIONS[-] [b09847]to get the AGR 2018 for free.[-]\n[fdf3cf]ASSAULT: AGR 2018  MAX RATE: 219[-]', 'UI/worldcup.im_wc_3', 1, 'FINAL', 'MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', '6/29/2018 12:00:00 AM', 168, 'st_soccer_event3_complete>=25', 'WeaponInfo_25', 1)");
                sqliteDbHelper.ExecuteQuery("REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_06', '[decf9d]Final[-]', '[b09847]Complete all [-][fdf3cf]30 MISSIONS[-] [b09847]to get the WORLD CUP for free.[-]\n[fdf3cf]SNIPER: WORLD CUP  MAX RATE: 275[-]', 'UI/worldcup.im_wc_4', 1, 'FINAL', 'MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', '7/6/2018 12:00:00 AM', 240, 'st_soccer_event4_complete>=30', 'WeaponInfo_24', 1)");

                // Commits the EventInfo seed batch.
                sqliteDbHelper.ExecuteNonQuery("end");
            }
            else if (!sqliteHelper.IsTableExist<DbInfo>() ||
                     int.Parse(sqliteHelper.SelectAll<DbInfo>()[0].value) < this.GetVersion())
            {
                // Same version gate as the FestivalInfo upgrade. Each method evaluates it on its
                // own, so they agree only if DbInfo does not change between the two calls.
                var sqliteDbHelper = ((YxSqliteOrmHelper) sqliteHelper).sqliteHelper;

                // A table created before event_group existed would make every statement below fail
                // with a missing-column error, so the column is added first.
                if (!sqliteDbHelper.IsColumnExist("EventInfo", "event_group"))
                {
                    // The schema change runs before "begin", so it stands on its own outside the
                    // data batch. Rows that already exist get NULL in event_group until the
                    // UPDATEs below set it.
                    sqliteDbHelper.ExecuteQuery("ALTER TABLE EventInfo ADD COLUMN event_group TEXT");
                }

                // Opens one transaction for all six check-then-write pairs.
                sqliteDbHelper.ExecuteNonQuery("begin");

                // Every ID repeats the same pattern: an EXISTS query, then REPLACE when it returns
                // 0, or UPDATE otherwise.
                var result = sqliteDbHelper.ExecuteQuery(
                    "SELECT EXISTS(SELECT * FROM EventInfo WHERE ID='EventInfo_01')");
                // A 0 means EventInfo_01 is missing, for example after a manual delete, so it is
                // inserted with the full column list.
                if ((long) result.Rows[0][0] == 0)
                {
                    sqliteDbHelper.ExecuteQuery(
                        "REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_01', 'Easter 01', 'Complete all [ffff00]25 MISSIONS[-] to get the new easter pistol for free.\n[ffff00]REWARD: PISTOL  MAX RATE:230[-]', 'UI/2_all_02.pack_easter01', 1, '', 'MissionInfo_Easter_01,MissionInfo_Easter_02,MissionInfo_Easter_03', '3/27/2018 12:00:00 AM', 192, 'st_easter_event1_complete>=25', 'WeaponInfo_19', 1)");
                }
                else
                {
                    // Sets every column back to the seed values, event_group included as an empty
                    // string, and keeps the row under the same ID.
                    sqliteDbHelper.ExecuteQuery(
                        "UPDATE EventInfo SET ID='EventInfo_01', name='Easter 01', description='Complete all [ffff00]25 MISSIONS[-] to get the new easter pistol for free.\n[ffff00]REWARD: PISTOL  MAX RATE:230[-]', icon='UI/2_all_02.pack_easter01', event_type=1, event_group='', event_params='MissionInfo_Easter_01,MissionInfo_Easter_02,MissionInfo_Easter_03', time_start='3/27/2018 12:00:00 AM', time=192, condition='st_easter_event1_complete>=25', reward_id='WeaponInfo_19', reward_count=1 WHERE ID='EventInfo_01'");
                }

                // result is overwritten for each ID, so only the latest query's row is read.
                result = sqliteDbHelper.ExecuteQuery(
                    "SELECT EXISTS(SELECT * FROM EventInfo WHERE ID='EventInfo_02')");
                // Decides between insert and overwrite for EventInfo_02 the same way as for
                // EventInfo_01.
                if ((long) result.Rows[0][0] == 0)
                {
                    sqliteDbHelper.ExecuteQuery(
                        "REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_02', 'Easter 02', 'Complete all [ffff00]30 MISSIONS[-] to get the new easter sniper rifle for free.\n[ffff00]REWARD: SNIPER  MAX RATE:315[-]', 'UI/2_all_02.pack_easter02', 1, '', 'MissionInfo_Easter_01,MissionInfo_Easter_02,MissionInfo_Easter_03', '4/4/2018 12:00:00 AM', 192, 'st_easter_event2_complete>=30', 'WeaponInfo_17', 1)");
                }
                else
                {
                    // Restores the second Easter row. Its threshold of 30 matches the mission
                    // count in its description.
                    sqliteDbHelper.ExecuteQuery(
                        "UPDATE EventInfo SET ID='EventInfo_02', name='Easter 02', description='Complete all [ffff00]30 MISSIONS[-] to get the new easter sniper rifle for free.\n[ffff00]REWARD: SNIPER  MAX RATE:315[-]', icon='UI/2_all_02.pack_easter02', event_type=1, event_group='', event_params='MissionInfo_Easter_01,MissionInfo_Easter_02,MissionInfo_Easter_03', time_start='4/4/2018 12:00:00 AM', time=192, condition='st_easter_event2_complete>=30', reward_id='WeaponInfo_17', reward_count=1 WHERE ID='EventInfo_02'");
                }

                // The first of the four rows that FestivalInfo_02 lists in event_ids.
                result = sqliteDbHelper.ExecuteQuery(
                    "SELECT EXISTS(SELECT * FROM EventInfo WHERE ID='EventInfo_03')");
                // A 0 inserts EventInfo_03; any other value updates it.
                if ((long) result.Rows[0][0] == 0)
                {
                    sqliteDbHelper.ExecuteQuery(
                        "REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_03', '[decf9d]1st Group[-]', '[b09847]Complete all [-][fdf3cf]20 MISSIONS[-] [b09847]to get the GER 2018 for free.[-]\n[fdf3cf]PISTOL: GER 2018  MAX RATE: 143[-]', 'UI/worldcup.im_wc_1', 1, 'GROUP MATCH', 'MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', '6/13/2018 12:00:00 AM', 216, 'st_soccer_event1_complete>=20', 'WeaponInfo_26', 1)");
                }
                else
                {
                    // event_group is written as 'GROUP MATCH', the value the fresh seed also uses
                    // for this row.
                    sqliteDbHelper.ExecuteQuery(
                        "UPDATE EventInfo SET ID='EventInfo_03', name='[decf9d]1st Group[-]', description='[b09847]Complete all [-][fdf3cf]20 MISSIONS[-] [b09847]to get the GER 2018 for free.[-]\n[fdf3cf]PISTOL: GER 2018  MAX RATE: 143[-]', icon='UI/worldcup.im_wc_1', event_type=1, event_group='GROUP MATCH', event_params='MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', time_start='6/13/2018 12:00:00 AM', time=216, condition='st_soccer_event1_complete>=20', reward_id='WeaponInfo_26', reward_count=1 WHERE ID='EventInfo_03'");
                }

                // Checks EventInfo_04, the second 'GROUP MATCH' row.
                result = sqliteDbHelper.ExecuteQuery(
                    "SELECT EXISTS(SELECT * FROM EventInfo WHERE ID='EventInfo_04')");
                // A 0 inserts EventInfo_04; any other value updates it.
                if ((long) result.Rows[0][0] == 0)
                {
                    sqliteDbHelper.ExecuteQuery(
                        "REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_04', '[decf9d]2nd Group[-]', '[b09847]Complete all [-][fdf3cf]25 MISSIONS[-][b09847] to get the BRA 2018 for free.[-]\n[fdf3cf]SNIPER: BRA 2018  MAX RATE: 221[-]', 'UI/worldcup.im_wc_2', 1, 'GROUP MATCH', 'MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', '6/22/2018 12:00:00 AM', 168, 'st_soccer_event2_complete>=25', 'WeaponInfo_23', 1)");
                }
                else
                {
                    // Overwrites EventInfo_04 with threshold 25, matching the 25 missions named in
                    // its description.
                    sqliteDbHelper.ExecuteQuery(
                        "UPDATE EventInfo SET ID='EventInfo_04', name='[decf9d]2nd Group[-]', description='[b09847]Complete all [-][fdf3cf]25 MISSIONS[-][b09847] to get the BRA 2018 for free.[-]\n[fdf3cf]SNIPER: BRA 2018  MAX RATE: 221[-]', icon='UI/worldcup.im_wc_2', event_type=1, event_group='GROUP MATCH', event_params='MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', time_start='6/22/2018 12:00:00 AM', time=168, condition='st_soccer_event2_complete>=25', reward_id='WeaponInfo_23', reward_count=1 WHERE ID='EventInfo_04'");
                }

                // Checks EventInfo_05, the first 'FINAL' row.
                result = sqliteDbHelper.ExecuteQuery(
                    "SELECT EXISTS(SELECT * FROM EventInfo WHERE ID='EventInfo_05')");
                // A 0 inserts EventInfo_05; any other value updates it.
                if ((long) result.Rows[0][0] == 0)
                {
                    sqliteDbHelper.ExecuteQuery(
                        "REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_05', '[decf9d]Semi-Final[-]', '[b09847]Complete all [-][fdf3cf]25 MISSIONS[-] [b09847]to get the AGR 2018 for free.[-]\n[fdf3cf]ASSAULT: AGR 2018  MAX RATE: 219[-]', 'UI/worldcup.im_wc_3', 1, 'FINAL', 'MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', '6/29/2018 12:00:00 AM', 168, 'st_soccer_event3_complete>=25', 'WeaponInfo_25', 1)");
                }
                else
                {
                    // Overwrites EventInfo_05. Its event_group, 'FINAL', is the same as the row
                    // after it.
                    sqliteDbHelper.ExecuteQuery(
                        "UPDATE EventInfo SET ID='EventInfo_05', name='[decf9d]Semi-Final[-]', description='[b09847]Complete all [-][fdf3cf]25 MISSIONS[-] [b09847]to get the AGR 2018 for free.[-]\n[fdf3cf]ASSAULT: AGR 2018  MAX RATE: 219[-]', icon='UI/worldcup.im_wc_3', event_type=1, event_group='FINAL', event_params='MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', time_start='6/29/2018 12:00:00 AM', time=168, condition='st_soccer_event3_complete>=25', reward_id='WeaponInfo_25', reward_count=1 WHERE ID='EventInfo_05'");
                }

                // Checks EventInfo_06, the last ID listed in FestivalInfo_02's event_ids.
                result = sqliteDbHelper.ExecuteQuery(
                    "SELECT EXISTS(SELECT * FROM EventInfo WHERE ID='EventInfo_06')");
                // A 0 inserts EventInfo_06; any other value updates it.
                if ((long) result.Rows[0][0] == 0)
                {
                    sqliteDbHelper.ExecuteQuery(
                        "REPLACE INTO EventInfo(ID, name, description, icon, event_type, event_group, event_params, time_start, time, condition, reward_id, reward_count) VALUES ('EventInfo_06', '[decf9d]Final[-]', '[b09847]Complete all [-][fdf3cf]30 MISSIONS[-] [b09847]to get the WORLD CUP for free.[-]\n[fdf3cf]SNIPER: WORLD CUP  MAX RATE: 275[-]', 'UI/worldcup.im_wc_4', 1, 'FINAL', 'MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', '7/6/2018 12:00:00 AM', 240, 'st_soccer_event4_complete>=30', 'WeaponInfo_24', 1)");
                }
                else
                {
                    // Overwrites EventInfo_06 with threshold 30 and event_group 'FINAL'.
                    sqliteDbHelper.ExecuteQuery(
                        "UPDATE EventInfo SET ID='EventInfo_06', name='[decf9d]Final[-]', description='[b09847]Complete all [-][fdf3cf]30 MISSIONS[-] [b09847]to get the WORLD CUP for free.[-]\n[fdf3cf]SNIPER: WORLD CUP  MAX RATE: 275[-]', icon='UI/worldcup.im_wc_4', event_type=1, event_group='FINAL', event_params='MissionInfo_Soccer_01,MissionInfo_Soccer_02,MissionInfo_Soccer_03', time_start='7/6/2018 12:00:00 AM', time=240, condition='st_soccer_event4_complete>=30', reward_id='WeaponInfo_24', reward_count=1 WHERE ID='EventInfo_06'");
                }

                // Commits all six writes. The ALTER TABLE above is not part of this transaction.
                sqliteDbHelper.ExecuteNonQuery("end");
            }
        }
    }
}
