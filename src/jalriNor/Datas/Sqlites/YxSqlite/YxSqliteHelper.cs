/*
 * Holds one SqliteConnection, opened by the constructor and kept open for the object's life. Each
 * call creates, binds and disposes its own command on it. Query rows are copied into a DataTable
 * whose columns are all typed object, so cells keep whatever the reader returned.
 */
using System.Data;
using Microsoft.Data.Sqlite;

namespace jalriNor.Datas.Sqlites.YxSqlite
{
    /// <summary>
    /// Raw SQL on one open SQLite connection. Values go in as parameters: args[i] binds to @p{i}.
    /// </summary>
    public class YxSqliteHelper
    {
        private readonly SqliteConnection connection;

        public YxSqliteHelper(string dbPath)
        {
            connection = new SqliteConnection("Data Source=" + dbPath);
            connection.Open();
        }

        private SqliteCommand Command(string sql, object[] args)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                // A null argument is bound as DBNull.Value, which SQLite stores as NULL.
                command.Parameters.AddWithValue("@p" + i, args[i] ?? System.DBNull.Value);
            }
            return command;
        }

        public int ExecuteNonQuery(string sql, params object[] args)
        {
            using (SqliteCommand command = Command(sql, args))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>The result rows; SQLite integers arrive as long, reals as double, NULL as DBNull.</summary>
        public DataTable ExecuteQuery(string sql, params object[] args)
        {
            DataTable table = new DataTable();
            using (SqliteCommand command = Command(sql, args))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    // The values buffer is reused; this holds because Rows.Add copies the values
                    // into a new row.
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
            }
            return table;
        }

        public bool IsTableExist(string table)
        {
            // COUNT(*) always returns one row holding a long, hence the cast on Rows[0][0].
            return (long)ExecuteQuery("SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name=@p0", table).Rows[0][0] > 0;
        }

        public bool IsColumnExist(string table, string column)
        {
            return (long)ExecuteQuery("SELECT COUNT(*) FROM pragma_table_info(@p0) WHERE name=@p1", table, column).Rows[0][0] > 0;
        }
    }
}
