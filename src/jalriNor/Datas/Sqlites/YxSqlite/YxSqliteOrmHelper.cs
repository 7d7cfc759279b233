/*
 * Maps a row class T to a table named after T's type name, with one column per OrmColumns field.
 * Every name is double-quoted and every value is bound as a parameter. SelectAll reads rows back
 * in rowid order and fills only the fields the table actually has.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Datas.Sqlites.YxSqlite
{
    /// <summary>IOrm over SQLite; sqliteHelper is the raw SQL access on the same connection.</summary>
    public class YxSqliteOrmHelper : IOrm
    {
        public YxSqliteHelper sqliteHelper;

        public YxSqliteOrmHelper(string dbPath)
        {
            sqliteHelper = new YxSqliteHelper(dbPath);
        }

        public bool IsTableExist<T>()
        {
            return sqliteHelper.IsTableExist(typeof(T).Name);
        }

        public void CreateTable<T>()
        {
            List<string> defs = new List<string>();
            foreach (FieldInfo f in OrmColumns.Of(typeof(T)))
            {
                defs.Add("\"" + f.Name + "\" " + OrmColumns.SqlType(f.FieldType));
            }
            // The key is the field marked IsPrimaryKey, else the first column.
            defs.Add("PRIMARY KEY(\"" + OrmColumns.Key(typeof(T)).Name + "\")");
            sqliteHelper.ExecuteNonQuery("CREATE TABLE \"" + typeof(T).Name + "\"(" + string.Join(", ", defs) + ")");
        }

        public List<T> SelectAll<T>() where T : new()
        {
            List<T> rows = new List<T>();
            DataTable table = sqliteHelper.ExecuteQuery("SELECT * FROM \"" + typeof(T).Name + "\" ORDER BY rowid");
            // A field with no matching table column, such as one added after the table was
            // created, keeps its constructor value instead of failing.
            List<FieldInfo> columns = OrmColumns.Of(typeof(T)).FindAll(f => table.Columns.Contains(f.Name));
            foreach (DataRow r in table.Rows)
            {
                T row = new T();
                foreach (FieldInfo f in columns)
                {
                    f.SetValue(row, OrmColumns.To(f.FieldType, r[f.Name]));
                }
                rows.Add(row);
            }
            return rows;
        }

        public void Insert<T>(IEnumerable<T> rows)
        {
            List<FieldInfo> columns = OrmColumns.Of(typeof(T));
            List<string> names = new List<string>(), marks = new List<string>();
            // Marks are numbered in column order, so @p{i} lines up with the i-th value from
            // ConvertAll below.
            for (int i = 0; i < columns.Count; i++)
            {
                names.Add("\"" + columns[i].Name + "\"");
                marks.Add("@p" + i);
            }
            // OR REPLACE lets a row whose key already exists overwrite it; among duplicate keys in
            // rows, the last one stays.
            string sql = "INSERT OR REPLACE INTO \"" + typeof(T).Name + "\"(" + string.Join(", ", names) + ") VALUES(" + string.Join(", ", marks) + ")";
            // begin and end (SQLite's COMMIT) wrap all the inserts in one transaction.
            sqliteHelper.ExecuteNonQuery("begin");
            foreach (T row in rows)
            {
                sqliteHelper.ExecuteNonQuery(sql, columns.ConvertAll(f => f.GetValue(row)).ToArray());
            }
            sqliteHelper.ExecuteNonQuery("end");
        }

        public void Update<T>(T row)
        {
            List<FieldInfo> columns = OrmColumns.Of(typeof(T));
            FieldInfo key = OrmColumns.Key(typeof(T));
            List<string> sets = new List<string>();
            List<object> args = new List<object>();
            foreach (FieldInfo f in columns)
            {
                // Numbering by args.Count leaves the last number for the key: with columns a, b, c
                // the SQL reads SET a=@p0, b=@p1, c=@p2 WHERE key=@p3.
                sets.Add("\"" + f.Name + "\"=@p" + args.Count);
                args.Add(f.GetValue(row));
            }
            args.Add(key.GetValue(row));
            // If no row has this key, nothing changes and no error is raised.
            sqliteHelper.ExecuteNonQuery("UPDATE \"" + typeof(T).Name + "\" SET " + string.Join(", ", sets) + " WHERE \"" + key.Name + "\"=@p" + columns.Count, args.ToArray());
        }
    }
}
