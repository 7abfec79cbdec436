using System.Configuration;
using Devart.Data.SQLite;

namespace ZalviRix.Data.Properties
{
    /// <summary>
    /// Settings of the data services. ConnectionString2 (setting of the same name, "Data
    /// Source=…") is the SQLite file of the folder synchronisation state; a new file gets the schema.
    /// </summary>
    internal sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        // ItemsRelationship relates each item to itself: the adapter's queries reach the items
        // through it, and nothing in the program records other relations.
        private const string Schema = "CREATE TABLE IF NOT EXISTS ItemsDirectory (Id INTEGER PRIMARY KEY AUTOINCREMENT, TaskId INTEGER, ItemType INTEGER, ItemPath TEXT NOT NULL, ItemInfo TEXT, CloudId INTEGER);" +
            "CREATE VIEW IF NOT EXISTS ItemsRelationship AS SELECT Id AS ItemId, Id AS ItemParentId FROM ItemsDirectory;";

        private bool schemaReady;

        public string ConnectionString2
        {
            get
            {
                var connectionString = ConfigurationManager.AppSettings["ConnectionString2"];
                if (!schemaReady)
                {
                    using (var connection = new SQLiteConnection(connectionString))
                    using (var command = new SQLiteCommand(Schema, connection))
                    {
                        connection.Open();
                        command.ExecuteNonQuery();
                    }
                    schemaReady = true;
                }
                return connectionString;
            }
        }
    }
}
