using System.Collections.Generic;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// Object-relational access: a row class T is stored in the table named after T, one column per public
    /// field that is not marked [Column(Ignore = true)].
    /// </summary>
    public interface IOrm
    {
        bool IsTableExist<T>();
        void CreateTable<T>();
        List<T> SelectAll<T>() where T : new();
        /// <summary>Inserts the rows in one transaction, replacing a row with the same primary key.</summary>
        void Insert<T>(IEnumerable<T> rows);
        /// <summary>Writes the row back by its primary key.</summary>
        void Update<T>(T row);
    }
}
