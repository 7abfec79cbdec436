/*
 * Implements three contracts for the hosted service: checking access to a network path with given
 * credentials, reporting a task's progress and remaining time, and returning the list from
 * Utils.GetLocalSqlServerInstances. Progress and time come from TaskStatusInMemory objects read
 * from the shared MemoryObjectManager by the task id as a string, so a caller sees only what other
 * code has stored there. Fixed texts and default results come from StringTable accessors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using ZalviRix.Commons;
using ZalviRix.Core.NetFramework.Entities;
using ZalviRix.InternalHostedService.Interfaces;
using ZalviRix.Service.Interfaces;
using AlleTia;
using AlleTia.Commons;
using Resources;



namespace ZalviRix.InternalHostedService
{
    public class ZalviRixServiceOperations : IValidateConnection, ITaskStatus, IUtils
    {
        readonly MemoryObjectManager _manager = MemoryObjectManager.Instance;

        /// <summary>
        /// Expects values as path, user and password at indexes 0, 1 and 2; a null list returns the
        /// default result, but an empty or shorter list throws before the try, so that exception
        /// reaches the caller.
        /// </summary>
        public string ValidateCredentialsToNetworkPath(List<string> values)
        {
            string response = StringTable.DefaultResult();
            if (values != null)
            {
                string path = values.First();
                string password = values[2];
                string user = values[1];
                try
                {
                    NetworkCredential credentials;
                    // A blank NetworkCredential is used only when both user and password equal the
                    // EmptyCredential text.
                    if (user == StringTable.EmptyCredential() && password == StringTable.EmptyCredential())
                    {
                        credentials = new NetworkCredential();

                    }
                    else
                    {
                        credentials = new NetworkCredential
                        {
                            Password = password,
                            UserName = user
                        };
                    }

                    // Access is tested by listing directories and by creating and then deleting a
                    // timestamped folder inside the connection's using block; any failure jumps to
                    // the outer catch and leaves the default result.
                    using (new NetworkConnection(path, credentials))
                    {
                        string[] directoryList = Directory.GetDirectories(path);
                        string tempPath =
                            Path.Combine(path, StringTable.TempFolderPrefix() + DateTime.Now.ToString(StringTable.DateTimeFormat()));
                        Directory.CreateDirectory(tempPath);
                        try
                        {
                            // A failed delete is ignored, so the check can still succeed and leave
                            // the folder behind.
                            Directory.Delete(tempPath, true);
                        }
                        catch (Exception)
                        {
                        }
                        // Reached only when both the listing and the folder creation succeeded.
                        response = directoryList.Count() >= 0 ? StringTable.ValidResult() : StringTable.ValidResult();
                    }
                }
                catch (Exception exception)
                {
                    try
                    {
                        // Logging failures are swallowed, so the method still returns the default
                        // result.
                        Logger.WriteExceptionInLog(exception, StringTable.FailureLogMessage());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return response;
        }

        public int TaskCurrentProgress(int taskId)
        {

            int percentage = 0;
            // A missing entry for this id leaves the default of 0.
            TaskStatusInMemory taskStatusInMemory = _manager.Read<TaskStatusInMemory>(taskId.ToString());

            if (taskStatusInMemory != null)
            {
                percentage = (int)taskStatusInMemory.TaskProgress;

            }

            return percentage;
        }

        public string TaskRemainingTime(int taskId)
        {
            // Without a stored entry for the id, this StringTable default is returned.
            string remainingTime = StringTable.DefaultRemainingTime();
            TaskStatusInMemory taskStatusInMemory = _manager.Read<TaskStatusInMemory>(taskId.ToString());
            if (taskStatusInMemory != null)
            {
                remainingTime = taskStatusInMemory.RemainingTime;

            }
            return remainingTime;
        }


        public List<string> InstalledInstancesList()
        {

            return Utils.GetLocalSqlServerInstances();
        }
    }

    [ServiceContract(Namespace = "http://Microsoft.ServiceModel.Samples")]
    public interface ITaskStatus
    {
        [OperationContract]
        int TaskCurrentProgress(int taskId);
        [OperationContract]
        string TaskRemainingTime(int taskId);

    }



}
