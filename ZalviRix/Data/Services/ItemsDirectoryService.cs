/*
 * Stores and reads per-task file and folder records through a typed table adapter. Each row is
 * keyed by task id, cloud id, item type and path, and holds the item's details as JSON text. The
 * constructor sets the task and cloud ids that every query and write uses. Reads turn rows into
 * path-keyed dictionaries by deserializing that JSON, and writes serialize the object before
 * inserting or updating.
 */
using ZalviRix.Core.Entities;
using ZalviRix.Core.Enumerations;
using ZalviRix.Data.Ds_SincronizationTaskTableAdapters;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ZalviRix.Data.Services
{
    /// <summary>
    /// Class Service for ItemsDirectoryTableAdapter
    /// </summary>
    public class ItemsDirectoryService
    {
        private ItemsDirectoryTableAdapter tableAdapter;
        public long TaskId { get; private set; }
        public long CloudServiceId { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ItemsDirectoryService(string connectionString, long taskId, Core.Enumerations.CloudService cloudService)
        {
            this.tableAdapter = new ItemsDirectoryTableAdapter();
            // A null or empty connection string leaves the adapter's own connection string in
            // place.
            if (!string.IsNullOrEmpty(connectionString))
            {
                tableAdapter.Connection.ConnectionString = connectionString;
            }
            TaskId = taskId;
            // The enum's numeric value becomes the cloud id; the property stays publicly settable,
            // so later calls use whatever value it holds at that moment.
            CloudServiceId = (int)cloudService;
        }
        

        public Dictionary<string, DiferentialFileInfo> GetListFilesByDirectoryId()
        {
            var response = new Dictionary<string, DiferentialFileInfo>();
            try
            {
                // No rows gives an empty dictionary; two rows with the same path make ToDictionary
                // throw, and so does malformed JSON, and the rethrow below hands either to the
                // caller.
                response = tableAdapter.GetFilesByDirectoryId(TaskId: TaskId, CloudId: CloudServiceId)
                    .ToDictionary(
                        row => row.ItemPath,
                        row => JsonConvert.DeserializeObject<DiferentialFileInfo>(row.ItemInfo)
                    );
            }
            catch (Exception)
            {
                throw;
            }
            return response;
        }

        public Dictionary<string, AlleTia.DifferentialFolderInfo> GetListFoldersByDirectoryId()
        {
            var response = new Dictionary<string, AlleTia.DifferentialFolderInfo>();
            try
            {
                response = tableAdapter.GetFoldersByDirectoryId(TaskId: TaskId, CloudId: CloudServiceId)
                    .ToDictionary(
                        row => row.ItemPath,
                        row => JsonConvert.DeserializeObject<AlleTia.DifferentialFolderInfo>(row.ItemInfo)
                    );
            }
            catch (Exception)
            {
                throw;
            }
            return response;
        }

        public bool UpdateItem(DiferentialFileInfo diferentialFile)
        {
            try
            {
                // The row is found by the file's path within this task and cloud; any failure is
                // reported only through a console line and the false return.
                tableAdapter.UpdateQueryByFilePath(diferentialFile.FilePath, JsonConvert.SerializeObject(diferentialFile), CloudServiceId, TaskId);
                return true;
            }
            catch (Exception)
            {
                Console.WriteLine("UpdateItem faild");
                return false;
            }
        }
        public void AddFile(DiferentialFileInfo diferentialFile)
        {
            try
            {
                // Item type 1 marks file rows, the same type DeleteItem targets; a failed insert
                // is written to the console and not rethrown.
                tableAdapter.Insert(TaskId: TaskId, ItemType: 1, ItemPath: diferentialFile.FilePath, ItemInfo: JsonConvert.SerializeObject(diferentialFile), CloudId: CloudServiceId);
            }
            catch (Exception)
            {
                Console.WriteLine("UpdateItem faild");
            }
        }

        public void DeleteItem(string diferentialFilePath)
        {
            // Unlike the other writes, exceptions here reach the caller; the task id is passed as
            // the directory id argument.
            tableAdapter.DeleteQueryByItem(DirectoryId: TaskId, ItemType: 1, ItemPath: diferentialFilePath, CloudId: CloudServiceId);
        }

        #region - PROCESOS TEMPORALES -
        public void AddFolder(AlleTia.DifferentialFolderInfo diferentialFolder)
        {
            try
            {
                // Item type 2 marks folder rows.
                tableAdapter.Insert(TaskId: TaskId, ItemType: 2, ItemPath: diferentialFolder.DirectoryPath, ItemInfo: JsonConvert.SerializeObject(diferentialFolder), CloudId: CloudServiceId);
            }
            catch (Exception)
            {
                Console.WriteLine("AddFolder faild");
            }
        }
        #endregion

    }
}
