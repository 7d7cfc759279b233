/*
 * Reflection helpers the ORM builds its SQL from: which public instance fields are columns, which
 * one is the key, each column's SQLite type, and how a raw value becomes a field value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>The columns of a row class and the conversion of stored or sheet values to field values.</summary>
    internal static class OrmColumns
    {
        public static List<FieldInfo> Of(Type type)
        {
            List<FieldInfo> columns = new List<FieldInfo>();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                ColumnAttribute c = f.GetCustomAttribute<ColumnAttribute>();
                // Fields without a Column attribute are columns too; only Ignore = true leaves one
                // out.
                if (c == null || !c.Ignore)
                {
                    columns.Add(f);
                }
            }
            return columns;
        }

        public static FieldInfo Key(Type type)
        {
            List<FieldInfo> columns = Of(type);
            FieldInfo key = columns.Find(f => f.GetCustomAttribute<ColumnAttribute>()?.IsPrimaryKey == true);
            // With no field marked IsPrimaryKey, the first column is the key; a type with no
            // columns throws here.
            return key ?? columns[0];
        }

        public static bool IsUpgrade(FieldInfo f)
        {
            return f.GetCustomAttribute<ColumnAttribute>()?.Upgrade == true;
        }

        public static string SqlType(Type t)
        {
            return t == typeof(string) ? "TEXT" : t == typeof(float) || t == typeof(double) ? "REAL" : "INTEGER";
        }

        /// <summary>Converts a stored value (long, double, string, DBNull) or a sheet cell to type t.</summary>
        public static object To(Type t, object v)
        {
            string s = v as string;
            if (t == typeof(string))
            {
                // DBNull gives null, but a null v gives an empty string through Convert.ToString.
                return v is DBNull ? null : s != null ? s : Convert.ToString(v, CultureInfo.InvariantCulture);
            }
            // An empty or missing cell gives the type's default: 0 for int, false for bool.
            if (v == null || v is DBNull || s == string.Empty)
            {
                return Activator.CreateInstance(t);
            }
            if (t == typeof(bool))
            {
                // A string is true only for "1" or "true" in any case, so "yes" is false; a number
                // is true when nonzero.
                return s != null ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToInt64(v) != 0;
            }
            // For example, "1.5" to float gives 1.5 in any locale; a long too large for int throws
            // OverflowException.
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }
    }
}
