/*
 * Typed DataSet holding one six-column table, ItemsDirectory. The table overrides row creation so
 * that every row it builds is an ItemsDirectoryRow, which reads the path and info cells as
 * strings.
 */
using System;
using System.Data;

namespace ZalviRix.Data
{
    /// <summary>
    /// Typed DataSet of the folder synchronisation state: the ItemsDirectory table that
    /// ItemsDirectoryTableAdapter fills (one row per file or folder sent to a cloud).
    /// </summary>
    public class Ds_SincronizationTask : DataSet
    {
        public Ds_SincronizationTask() { Tables.Add(new ItemsDirectoryDataTable()); }

        public class ItemsDirectoryDataTable : TypedTableBase<ItemsDirectoryRow>
        {
            public ItemsDirectoryDataTable()
            {
                TableName = "ItemsDirectory";
                Columns.Add("Id", typeof(long));
                Columns.Add("TaskId", typeof(long));
                Columns.Add("ItemType", typeof(long));
                Columns.Add("ItemPath", typeof(string));
                Columns.Add("ItemInfo", typeof(string));
                Columns.Add("CloudId", typeof(long));
            }

            /// <summary>
            /// These two overrides make NewRow and adapter fills create ItemsDirectoryRow
            /// instances, so casting rows to that type works.
            /// </summary>
            protected override Type GetRowType() => typeof(ItemsDirectoryRow);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ItemsDirectoryRow(builder);
        }

        public class ItemsDirectoryRow : DataRow
        {
            internal ItemsDirectoryRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// The cast throws InvalidCastException when the cell holds DBNull, so callers must
            /// check IsNull first where a value may be missing.
            /// </summary>
            public string ItemPath => (string)this["ItemPath"];
            public string ItemInfo => (string)this["ItemInfo"];
        }
    }
}
