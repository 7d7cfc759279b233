using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    /// <summary>
    /// Creates the database from the sheets: Resources/Excel/&lt;Table&gt;.txt, tab-separated, header row =
    /// column names. A missing table is created and filled; when the stored version is missing or below GetVersion(),
    /// missing rows of an existing table are added and its [Column(Upgrade = true)] columns refreshed.
    /// </summary>
    public abstract class Generator
    {
        public abstract int GetVersion();

        /// <summary>Generates every table, through Generate&lt;T&gt; for the sheet tables.</summary>
        protected abstract void GenerateTables(IOrm orm, bool upgrade);

        public virtual void Generate(IOrm orm)
        {
            bool upgrade = !orm.IsTableExist<DbInfo>() || int.Parse(orm.SelectAll<DbInfo>()[0].value) < GetVersion();
            GenerateTables(orm, upgrade);
            // Stored last: the table generators above must still see the old version.
            if (!orm.IsTableExist<DbInfo>())
            {
                orm.CreateTable<DbInfo>();
            }
            orm.Insert(new[] { new DbInfo { ID = "version", value = GetVersion().ToString() } });
        }

        protected void Generate<T>(IOrm orm, bool upgrade) where T : new()
        {
            if (!orm.IsTableExist<T>())
            {
                orm.CreateTable<T>();
                orm.Insert(ReadSheet<T>());
            }
            else if (upgrade)
            {
                FieldInfo key = OrmColumns.Key(typeof(T));
                List<FieldInfo> refreshed = OrmColumns.Of(typeof(T)).FindAll(OrmColumns.IsUpgrade);
                List<T> rows = orm.SelectAll<T>();
                foreach (T sheetRow in ReadSheet<T>())
                {
                    T row = rows.Find(r => Equals(key.GetValue(r), key.GetValue(sheetRow)));
                    if (row == null)
                    {
                        orm.Insert(new[] { sheetRow });
                    }
                    else if (refreshed.Count > 0)
                    {
                        refreshed.ForEach(f => f.SetValue(row, f.GetValue(sheetRow)));
                        orm.Update(row);
                    }
                }
            }
        }

        private static List<T> ReadSheet<T>() where T : new()
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Excel", typeof(T).Name + ".txt"));
            string[] header = lines[0].Split('\t');
            List<T> rows = new List<T>();
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0)
                {
                    continue;
                }
                string[] cells = lines[i].Split('\t');
                T row = new T();
                for (int c = 0; c < header.Length && c < cells.Length; c++)
                {
                    FieldInfo f = typeof(T).GetField(header[c]);
                    f.SetValue(row, OrmColumns.To(f.FieldType, cells[c].Replace("\\n", "\n")));
                }
                rows.Add(row);
            }
            return rows;
        }
    }
}
