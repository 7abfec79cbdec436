namespace ZalviRix.Data.Ds_SincronizationTaskTableAdapters {
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    [global::System.ComponentModel.DesignerAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner" +
        ", Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
    public class ItemsDirectoryTableAdapter : global::System.ComponentModel.Component {
        
        private global::Devart.Data.SQLite.SQLiteDataAdapter _adapter;
        
        private global::Devart.Data.SQLite.SQLiteConnection _connection;
        
        private global::System.Data.Common.DbTransaction _transaction;
        
        private global::Devart.Data.SQLite.SQLiteCommand[] _commandCollection;

        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public ItemsDirectoryTableAdapter() {
            this.ClearBeforeFill = true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        protected internal global::Devart.Data.SQLite.SQLiteDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        internal global::Devart.Data.SQLite.SQLiteConnection Connection {
            get {
                if ((this._connection == null)) {
                    this.InitConnection();
                }
                return this._connection;
            }
            set {
                this._connection = value;
                if ((this.Adapter.InsertCommand != null)) {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null)) {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null)) {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if ((this.CommandCollection[i] != null)) {
                        ((global::Devart.Data.SQLite.SQLiteCommand)(this.CommandCollection[i])).Connection = value;
                    }
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        internal global::System.Data.Common.DbTransaction Transaction {
            get {
                return this._transaction;
            }
            set {
                this._transaction = value;
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    ((global::System.Data.Common.DbCommand)(this.CommandCollection[i])).Transaction = this._transaction;
                }
                if (((this.Adapter != null) 
                            && (this.Adapter.DeleteCommand != null))) {
                    ((global::System.Data.Common.DbCommand)(this.Adapter.DeleteCommand)).Transaction = this._transaction;
                }
                if (((this.Adapter != null) 
                            && (this.Adapter.InsertCommand != null))) {
                    ((global::System.Data.Common.DbCommand)(this.Adapter.InsertCommand)).Transaction = this._transaction;
                }
                if (((this.Adapter != null) 
                            && (this.Adapter.UpdateCommand != null))) {
                    ((global::System.Data.Common.DbCommand)(this.Adapter.UpdateCommand)).Transaction = this._transaction;
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        protected global::Devart.Data.SQLite.SQLiteCommand[] CommandCollection {
            get {
                if ((this._commandCollection == null)) {
                    this.InitCommandCollection();
                }
                return this._commandCollection;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public bool ClearBeforeFill {
            get {
                return this._clearBeforeFill;
            }
            set {
                this._clearBeforeFill = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitAdapter() {
            this._adapter = new global::Devart.Data.SQLite.SQLiteDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "ItemsDirectory";
            tableMapping.DataSetTable = "ItemsDirectory";
            tableMapping.ColumnMappings.Add("Id", "Id");
            tableMapping.ColumnMappings.Add("TaskId", "TaskId");
            tableMapping.ColumnMappings.Add("ItemType", "ItemType");
            tableMapping.ColumnMappings.Add("ItemPath", "ItemPath");
            tableMapping.ColumnMappings.Add("ItemInfo", "ItemInfo");
            tableMapping.ColumnMappings.Add("CloudId", "CloudId");
            this._adapter.TableMappings.Add(tableMapping);
            this._adapter.DeleteCommand = new global::Devart.Data.SQLite.SQLiteCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            this._adapter.DeleteCommand.CommandText = "DELETE FROM [ItemsDirectory] WHERE (([Id] = @Original_Id) AND ((@IsNull_TaskId = 1" +
                " AND [TaskId] IS NULL) OR ([TaskId] = @Original_TaskId)) AND ((@IsNull_ItemType =" +
                " 1 AND [ItemType] IS NULL) OR ([ItemType] = @Original_ItemType)) AND ((@IsNull_It" +
                "emPath = 1 AND [ItemPath] IS NULL) OR ([ItemPath] = @Original_ItemPath)) AND ((@I" +
                "sNull_ItemInfo = 1 AND [ItemInfo] IS NULL) OR ([ItemInfo] = @Original_ItemInfo))" +
                " AND ((@IsNull_CloudId = 1 AND [CloudId] IS NULL) OR ([CloudId] = @Original_Cloud" +
                "Id)))";
            this._adapter.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter1 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter1.ParameterName = "@Original_Id";
            sqliteParameter1.DbType = global::System.Data.DbType.Int64;
            sqliteParameter1.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter1.IsNullable = true;
            sqliteParameter1.SourceColumn = "Id";
            sqliteParameter1.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter1);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter2 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter2.ParameterName = "@Original_TaskId";
            sqliteParameter2.DbType = global::System.Data.DbType.Int64;
            sqliteParameter2.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter2.IsNullable = true;
            sqliteParameter2.SourceColumn = "TaskId";
            sqliteParameter2.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter2);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter3 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter3.ParameterName = "@Original_ItemType";
            sqliteParameter3.DbType = global::System.Data.DbType.Int64;
            sqliteParameter3.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter3.IsNullable = true;
            sqliteParameter3.SourceColumn = "ItemType";
            sqliteParameter3.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter3);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter4 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter4.ParameterName = "Original_ItemPath";
            sqliteParameter4.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter4.IsNullable = true;
            sqliteParameter4.SourceColumn = "ItemPath";
            sqliteParameter4.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter4);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter5 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter5.ParameterName = "@IsNull_ItemInfo";
            sqliteParameter5.DbType = global::System.Data.DbType.Int32;
            sqliteParameter5.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Int;
            sqliteParameter5.IsNullable = true;
            sqliteParameter5.SourceColumn = "ItemInfo";
            sqliteParameter5.SourceVersion = global::System.Data.DataRowVersion.Original;
            sqliteParameter5.SourceColumnNullMapping = true;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter5);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter6 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter6.ParameterName = "@Original_ItemInfo";
            sqliteParameter6.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter6.IsNullable = true;
            sqliteParameter6.SourceColumn = "ItemInfo";
            sqliteParameter6.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter6);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter7 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter7.ParameterName = "@Original_CloudId";
            sqliteParameter7.DbType = global::System.Data.DbType.Int64;
            sqliteParameter7.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter7.IsNullable = true;
            sqliteParameter7.SourceColumn = "CloudId";
            sqliteParameter7.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter7);
            this._adapter.InsertCommand = new global::Devart.Data.SQLite.SQLiteCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            this._adapter.InsertCommand.CommandText = @"INSERT INTO ItemsDirectory(TaskId, ItemType, ItemPath, ItemInfo, CloudId) VALUES (@TaskId, @ItemType, @ItemPath, @ItemInfo, @CloudId); 
SELECT Id, TaskId, ItemType, ItemPath, ItemInfo, CloudId FROM ItemsDirectory WHERE (Id = last_insert_rowid())";
            this._adapter.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter8 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter8.ParameterName = "TaskId";
            sqliteParameter8.DbType = global::System.Data.DbType.Int64;
            sqliteParameter8.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter8.Size = 8;
            sqliteParameter8.IsNullable = true;
            sqliteParameter8.SourceColumn = "TaskId";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter8);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter9 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter9.ParameterName = "ItemType";
            sqliteParameter9.DbType = global::System.Data.DbType.Int64;
            sqliteParameter9.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter9.Size = 8;
            sqliteParameter9.IsNullable = true;
            sqliteParameter9.SourceColumn = "ItemType";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter9);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter10 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter10.ParameterName = "ItemPath";
            sqliteParameter10.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter10.Size = 2147483647;
            sqliteParameter10.IsNullable = true;
            sqliteParameter10.SourceColumn = "ItemPath";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter10);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter11 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter11.ParameterName = "ItemInfo";
            sqliteParameter11.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter11.Size = 2147483647;
            sqliteParameter11.IsNullable = true;
            sqliteParameter11.SourceColumn = "ItemInfo";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter11);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter12 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter12.ParameterName = "CloudId";
            sqliteParameter12.DbType = global::System.Data.DbType.Int64;
            sqliteParameter12.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter12.Size = 8;
            sqliteParameter12.IsNullable = true;
            sqliteParameter12.SourceColumn = "CloudId";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter12);
            this._adapter.UpdateCommand = new global::Devart.Data.SQLite.SQLiteCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            this._adapter.UpdateCommand.CommandText = "UPDATE [ItemsDirectory] SET [TaskId] = @TaskId, [ItemType] = @ItemType, [ItemPath]" +
                " = @ItemPath, [ItemInfo] = @ItemInfo, [CloudId] = @CloudId WHERE (([Id] = @Origin" +
                "al_Id) AND ((@IsNull_TaskId = 1 AND [TaskId] IS NULL) OR ([TaskId] = @Original_Ta" +
                "skId)) AND ((@IsNull_ItemType = 1 AND [ItemType] IS NULL) OR ([ItemType] = @Origi" +
                "nal_ItemType)) AND ((@IsNull_ItemPath = 1 AND [ItemPath] IS NULL) OR ([ItemPath]" +
                " = @Original_ItemPath)) AND ((@IsNull_ItemInfo = 1 AND [ItemInfo] IS NULL) OR ([" +
                "ItemInfo] = @Original_ItemInfo)) AND ((@IsNull_CloudId = 1 AND [CloudId] IS NULL)" +
                " OR ([CloudId] = @Original_CloudId)))";
            this._adapter.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter13 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter13.ParameterName = "Id";
            sqliteParameter13.DbType = global::System.Data.DbType.Int64;
            sqliteParameter13.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter13.IsNullable = true;
            sqliteParameter13.SourceColumn = "Id";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter13);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter14 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter14.ParameterName = "TaskId";
            sqliteParameter14.DbType = global::System.Data.DbType.Int64;
            sqliteParameter14.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter14.IsNullable = true;
            sqliteParameter14.SourceColumn = "TaskId";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter14);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter15 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter15.ParameterName = "ItemType";
            sqliteParameter15.DbType = global::System.Data.DbType.Int64;
            sqliteParameter15.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter15.IsNullable = true;
            sqliteParameter15.SourceColumn = "ItemType";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter15);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter16 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter16.ParameterName = "ItemPath";
            sqliteParameter16.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter16.IsNullable = true;
            sqliteParameter16.SourceColumn = "ItemPath";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter16);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter17 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter17.ParameterName = "ItemInfo";
            sqliteParameter17.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter17.IsNullable = true;
            sqliteParameter17.SourceColumn = "ItemInfo";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter17);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter18 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter18.ParameterName = "CloudId";
            sqliteParameter18.DbType = global::System.Data.DbType.Int64;
            sqliteParameter18.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter18.IsNullable = true;
            sqliteParameter18.SourceColumn = "CloudId";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter18);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter19 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter19.ParameterName = "@Original_Id";
            sqliteParameter19.DbType = global::System.Data.DbType.Int64;
            sqliteParameter19.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter19.IsNullable = true;
            sqliteParameter19.SourceColumn = "Id";
            sqliteParameter19.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter19);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter20 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter20.ParameterName = "@Original_TaskId";
            sqliteParameter20.DbType = global::System.Data.DbType.Int64;
            sqliteParameter20.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter20.IsNullable = true;
            sqliteParameter20.SourceColumn = "TaskId";
            sqliteParameter20.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter20);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter21 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter21.ParameterName = "@Original_ItemType";
            sqliteParameter21.DbType = global::System.Data.DbType.Int64;
            sqliteParameter21.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter21.IsNullable = true;
            sqliteParameter21.SourceColumn = "ItemType";
            sqliteParameter21.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter21);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter22 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter22.ParameterName = "Original_ItemPath";
            sqliteParameter22.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter22.IsNullable = true;
            sqliteParameter22.SourceColumn = "ItemPath";
            sqliteParameter22.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter22);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter23 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter23.ParameterName = "@IsNull_ItemInfo";
            sqliteParameter23.DbType = global::System.Data.DbType.Int32;
            sqliteParameter23.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Int;
            sqliteParameter23.IsNullable = true;
            sqliteParameter23.SourceColumn = "ItemInfo";
            sqliteParameter23.SourceVersion = global::System.Data.DataRowVersion.Original;
            sqliteParameter23.SourceColumnNullMapping = true;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter23);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter24 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter24.ParameterName = "@Original_ItemInfo";
            sqliteParameter24.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter24.IsNullable = true;
            sqliteParameter24.SourceColumn = "ItemInfo";
            sqliteParameter24.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter24);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter25 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter25.ParameterName = "@Original_CloudId";
            sqliteParameter25.DbType = global::System.Data.DbType.Int64;
            sqliteParameter25.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter25.IsNullable = true;
            sqliteParameter25.SourceColumn = "CloudId";
            sqliteParameter25.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter25);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitConnection() {
            this._connection = new global::Devart.Data.SQLite.SQLiteConnection();
            this._connection.ConnectionString = global::ZalviRix.Data.Properties.Settings.Default.ConnectionString2;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        private void InitCommandCollection() {
            this._commandCollection = new global::Devart.Data.SQLite.SQLiteCommand[5];
            this._commandCollection[0] = new global::Devart.Data.SQLite.SQLiteCommand();
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = "SELECT Id, TaskId, ItemType, ItemPath, ItemInfo, CloudId FROM ItemsDirectory";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[1] = new global::Devart.Data.SQLite.SQLiteCommand();
            this._commandCollection[1].Connection = this.Connection;
            this._commandCollection[1].CommandText = "DELETE FROM ItemsDirectory WHERE (TaskId = @DirectoryId) AND (ItemType = @It" +
                "emType) AND (ItemPath = @ItemPath) AND (CloudId = @CloudId)";
            this._commandCollection[1].CommandType = global::System.Data.CommandType.Text;
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter26 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter26.ParameterName = "@DirectoryId";
            sqliteParameter26.DbType = global::System.Data.DbType.Int64;
            sqliteParameter26.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter26.Size = 8;
            sqliteParameter26.IsNullable = true;
            sqliteParameter26.SourceColumn = "TaskId";
            sqliteParameter26.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._commandCollection[1].Parameters.Add(sqliteParameter26);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter27 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter27.ParameterName = "ItemType";
            sqliteParameter27.DbType = global::System.Data.DbType.Int64;
            sqliteParameter27.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter27.Size = 8;
            sqliteParameter27.IsNullable = true;
            sqliteParameter27.SourceColumn = "ItemType";
            sqliteParameter27.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._commandCollection[1].Parameters.Add(sqliteParameter27);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter28 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter28.ParameterName = "ItemPath";
            sqliteParameter28.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter28.Size = 2147483647;
            sqliteParameter28.IsNullable = true;
            sqliteParameter28.SourceColumn = "ItemPath";
            sqliteParameter28.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._commandCollection[1].Parameters.Add(sqliteParameter28);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter29 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter29.ParameterName = "CloudId";
            sqliteParameter29.DbType = global::System.Data.DbType.Int64;
            sqliteParameter29.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter29.Size = 8;
            sqliteParameter29.IsNullable = true;
            sqliteParameter29.SourceColumn = "CloudId";
            sqliteParameter29.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._commandCollection[1].Parameters.Add(sqliteParameter29);
            this._commandCollection[2] = new global::Devart.Data.SQLite.SQLiteCommand();
            this._commandCollection[2].Connection = this.Connection;
            this._commandCollection[2].CommandText = @"SELECT Id, TaskId, ItemType, ItemPath, ItemInfo, CloudId
        FROM ItemsDirectory  
        WHERE Id IN (SELECT ItemId 
            FROM ItemsDirectory AS t1 JOIN ItemsRelationship AS t ON t.ItemId=t1.Id
            WHERE (t1.TaskId = @TaskId) AND (t1.CloudId = @CloudId) AND (t1.ItemType = 1)
            GROUP BY ItemId ORDER BY count(ItemId) DESC)";
            this._commandCollection[2].CommandType = global::System.Data.CommandType.Text;
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter30 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter30.ParameterName = "TaskId";
            sqliteParameter30.DbType = global::System.Data.DbType.Int64;
            sqliteParameter30.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter30.Size = 8;
            sqliteParameter30.IsNullable = true;
            sqliteParameter30.SourceColumn = "TaskId";
            this._commandCollection[2].Parameters.Add(sqliteParameter30);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter31 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter31.ParameterName = "CloudId";
            sqliteParameter31.DbType = global::System.Data.DbType.Int64;
            sqliteParameter31.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter31.Size = 8;
            sqliteParameter31.IsNullable = true;
            sqliteParameter31.SourceColumn = "CloudId";
            this._commandCollection[2].Parameters.Add(sqliteParameter31);
            this._commandCollection[3] = new global::Devart.Data.SQLite.SQLiteCommand();
            this._commandCollection[3].Connection = this.Connection;
            this._commandCollection[3].CommandText = @"SELECT Id, TaskId, ItemType, ItemPath, ItemInfo, CloudId
        FROM ItemsDirectory  
        WHERE Id IN (SELECT ItemId 
            FROM ItemsDirectory AS t1 JOIN ItemsRelationship AS t ON t.ItemParentId=t1.Id
            WHERE (t1.TaskId = @TaskId) AND (t1.CloudId = @CloudId) AND (t1.ItemType = 2)
            GROUP BY ItemId ORDER BY count(ItemId) DESC)";
            this._commandCollection[3].CommandType = global::System.Data.CommandType.Text;
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter32 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter32.ParameterName = "TaskId";
            sqliteParameter32.DbType = global::System.Data.DbType.Int64;
            sqliteParameter32.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter32.Size = 8;
            sqliteParameter32.IsNullable = true;
            sqliteParameter32.SourceColumn = "TaskId";
            this._commandCollection[3].Parameters.Add(sqliteParameter32);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter33 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter33.ParameterName = "CloudId";
            sqliteParameter33.DbType = global::System.Data.DbType.Int64;
            sqliteParameter33.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter33.Size = 8;
            sqliteParameter33.IsNullable = true;
            sqliteParameter33.SourceColumn = "CloudId";
            this._commandCollection[3].Parameters.Add(sqliteParameter33);
            this._commandCollection[4] = new global::Devart.Data.SQLite.SQLiteCommand();
            this._commandCollection[4].Connection = this.Connection;
            this._commandCollection[4].CommandText = "UPDATE ItemsDirectory SET ItemPath = @ItemPath, ItemInfo = @ItemInfo, CloudId = " +
                "@CloudId WHERE (ItemPath = @ItemPath) AND (TaskId = @TaskId)";
            this._commandCollection[4].CommandType = global::System.Data.CommandType.Text;
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter34 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter34.ParameterName = "ItemPath";
            sqliteParameter34.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter34.Size = 2147483647;
            sqliteParameter34.IsNullable = true;
            sqliteParameter34.SourceColumn = "ItemPath";
            this._commandCollection[4].Parameters.Add(sqliteParameter34);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter35 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter35.ParameterName = "ItemInfo";
            sqliteParameter35.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Text;
            sqliteParameter35.Size = 2147483647;
            sqliteParameter35.IsNullable = true;
            sqliteParameter35.SourceColumn = "ItemInfo";
            this._commandCollection[4].Parameters.Add(sqliteParameter35);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter36 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter36.ParameterName = "CloudId";
            sqliteParameter36.DbType = global::System.Data.DbType.Int64;
            sqliteParameter36.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter36.Size = 8;
            sqliteParameter36.IsNullable = true;
            sqliteParameter36.SourceColumn = "CloudId";
            sqliteParameter36.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._commandCollection[4].Parameters.Add(sqliteParameter36);
            global::Devart.Data.SQLite.SQLiteParameter sqliteParameter37 = new global::Devart.Data.SQLite.SQLiteParameter();
            sqliteParameter37.ParameterName = "TaskId";
            sqliteParameter37.DbType = global::System.Data.DbType.Int64;
            sqliteParameter37.SQLiteType = global::Devart.Data.SQLite.SQLiteType.Integer;
            sqliteParameter37.Size = 8;
            sqliteParameter37.IsNullable = true;
            sqliteParameter37.SourceColumn = "TaskId";
            sqliteParameter37.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._commandCollection[4].Parameters.Add(sqliteParameter37);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(Ds_SincronizationTask.ItemsDirectoryDataTable dataTable) {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, true)]
        public virtual Ds_SincronizationTask.ItemsDirectoryDataTable GetData() {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            Ds_SincronizationTask.ItemsDirectoryDataTable dataTable = new Ds_SincronizationTask.ItemsDirectoryDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        public virtual Ds_SincronizationTask.ItemsDirectoryDataTable GetFilesByDirectoryId(long TaskId, long CloudId) {
            this.Adapter.SelectCommand = this.CommandCollection[2];
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.SelectCommand.Parameters[0])).Value = ((long)(TaskId));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.SelectCommand.Parameters[1])).Value = ((long)(CloudId));
            Ds_SincronizationTask.ItemsDirectoryDataTable dataTable = new Ds_SincronizationTask.ItemsDirectoryDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        public virtual Ds_SincronizationTask.ItemsDirectoryDataTable GetFoldersByDirectoryId(long TaskId, long CloudId) {
            this.Adapter.SelectCommand = this.CommandCollection[3];
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.SelectCommand.Parameters[0])).Value = ((long)(TaskId));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.SelectCommand.Parameters[1])).Value = ((long)(CloudId));
            Ds_SincronizationTask.ItemsDirectoryDataTable dataTable = new Ds_SincronizationTask.ItemsDirectoryDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(Ds_SincronizationTask.ItemsDirectoryDataTable dataTable) {
            return this.Adapter.Update(dataTable);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(Ds_SincronizationTask dataSet) {
            return this.Adapter.Update(dataSet, "ItemsDirectory");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow dataRow) {
            return this.Adapter.Update(new global::System.Data.DataRow[] {
                        dataRow});
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow[] dataRows) {
            return this.Adapter.Update(dataRows);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, true)]
        public virtual int Delete(long Original_Id, long Original_TaskId, long Original_ItemType, string Original_ItemPath, string Original_ItemInfo, long Original_CloudId) {
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[0])).Value = ((long)(Original_Id));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[1])).Value = ((long)(Original_TaskId));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[2])).Value = ((long)(Original_ItemType));
            if ((Original_ItemPath == null)) {
                throw new global::System.ArgumentNullException("Original_ItemPath");
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[3])).Value = ((object)(Original_ItemPath));
            }
            if ((Original_ItemInfo == null)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[4])).Value = ((object)(1));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[4])).Value = ((object)(0));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = ((string)(Original_ItemInfo));
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = ((long)(Original_CloudId));
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.DeleteCommand.Connection.State;
            if (((this.Adapter.DeleteCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.DeleteCommand.Connection.Open();
            }
            try {
                int returnValue = this.Adapter.DeleteCommand.ExecuteNonQuery();
                return returnValue;
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.DeleteCommand.Connection.Close();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(long TaskId, long ItemType, string ItemPath, string ItemInfo, long CloudId) {
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[0])).Value = ((long)(TaskId));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[1])).Value = ((long)(ItemType));
            if ((ItemPath == null)) {
                throw new global::System.ArgumentNullException("ItemPath");
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[2])).Value = ((object)(ItemPath));
            }
            if ((ItemInfo == null)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[3])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[3])).Value = ((string)(ItemInfo));
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[4])).Value = ((long)(CloudId));
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            if (((this.Adapter.InsertCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.InsertCommand.Connection.Open();
            }
            try {
                int returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
                return returnValue;
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(long Id, long TaskId, long ItemType, string ItemPath, string ItemInfo, long CloudId, long Original_Id, long Original_TaskId, long Original_ItemType, string Original_ItemPath, string Original_ItemInfo, long Original_CloudId) {
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[0])).Value = ((long)(Id));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[1])).Value = ((long)(TaskId));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[2])).Value = ((long)(ItemType));
            if ((ItemPath == null)) {
                throw new global::System.ArgumentNullException("ItemPath");
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[3])).Value = ((object)(ItemPath));
            }
            if ((ItemInfo == null)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[4])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[4])).Value = ((string)(ItemInfo));
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[5])).Value = ((long)(CloudId));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[6])).Value = ((long)(Original_Id));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[7])).Value = ((long)(Original_TaskId));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[8])).Value = ((long)(Original_ItemType));
            if ((Original_ItemPath == null)) {
                throw new global::System.ArgumentNullException("Original_ItemPath");
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[9])).Value = ((object)(Original_ItemPath));
            }
            if ((Original_ItemInfo == null)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[10])).Value = ((object)(1));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[11])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[10])).Value = ((object)(0));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[11])).Value = ((string)(Original_ItemInfo));
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[12])).Value = ((long)(Original_CloudId));
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.UpdateCommand.Connection.State;
            if (((this.Adapter.UpdateCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.UpdateCommand.Connection.Open();
            }
            try {
                int returnValue = this.Adapter.UpdateCommand.ExecuteNonQuery();
                return returnValue;
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.UpdateCommand.Connection.Close();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(long TaskId, long ItemType, string ItemPath, string ItemInfo, long CloudId, long Original_Id, long Original_TaskId, long Original_ItemType, string Original_ItemPath, string Original_ItemInfo, long Original_CloudId) {
            return this.Update(Original_Id, TaskId, ItemType, ItemPath, ItemInfo, CloudId, Original_Id, Original_TaskId, Original_ItemType, Original_ItemPath, Original_ItemInfo, Original_CloudId);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, false)]
        public virtual int DeleteQueryByItem(long DirectoryId, long ItemType, string ItemPath, long CloudId) {
            global::Devart.Data.SQLite.SQLiteCommand command = this.CommandCollection[1];
            ((global::Devart.Data.SQLite.SQLiteParameter)(command.Parameters[0])).Value = ((long)(DirectoryId));
            ((global::Devart.Data.SQLite.SQLiteParameter)(command.Parameters[1])).Value = ((long)(ItemType));
            if ((ItemPath == null)) {
                throw new global::System.ArgumentNullException("ItemPath");
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(command.Parameters[2])).Value = ((object)(ItemPath));
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(command.Parameters[3])).Value = ((long)(CloudId));
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            try {
                int returnValue = command.ExecuteNonQuery();
                return returnValue;
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, false)]
        public virtual int UpdateQueryByFilePath(string ItemPath, string ItemInfo, long CloudId, long TaskId) {
            global::Devart.Data.SQLite.SQLiteCommand command = this.CommandCollection[4];
            if ((ItemPath == null)) {
                throw new global::System.ArgumentNullException("ItemPath");
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(command.Parameters[0])).Value = ((object)(ItemPath));
            }
            if ((ItemInfo == null)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(command.Parameters[1])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(command.Parameters[1])).Value = ((object)(ItemInfo));
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(command.Parameters[2])).Value = ((long)(CloudId));
            ((global::Devart.Data.SQLite.SQLiteParameter)(command.Parameters[3])).Value = ((long)(TaskId));
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            try {
                int returnValue = command.ExecuteNonQuery();
                return returnValue;
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
        }
    }
}
