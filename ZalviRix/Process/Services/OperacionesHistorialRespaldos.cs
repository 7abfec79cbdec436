/*
 * Records each backup run in a history store and removes old runs from cloud storage.
 * RegisterNewBackupOperation creates the record and returns its id, or 0 if it fails.
 * UpdateBackupOperation and CloseCurrentBackupOperation then use that id to store the cloud folder
 * and results, and CloseCurrentBackupOperation also marks the run done. DeleteBackupsLoadedInCloud
 * leaves out the current run and prunes older ones for the same schedule. All four methods share
 * one history service held by the instance.
 */
using ZalviRix.Core.Enumerations;
using ZalviRix.Data;
using ZalviRix.Data.Interfaces;
using ZalviRix.Local.Api.Client;
using AlleTia;
using AlleTia.Commons;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalviRix.Process.Services
{
    public abstract class OperacionesHistorialRespaldos
    {
        protected OperacionesHistorialRespaldos()
        {
        }

        #region Variables de clase

        /// <summary>
        /// The initializer runs for each instance, so every derived object gets its own service.
        /// </summary>
        private readonly IBackupHistoriService _backupsHistoryService = new BackupsHistoryService();

        #endregion

        #region Cerrando respaldo en backupsHistory

        public virtual async Task CloseCurrentBackupOperation(long idBackupOperation, string LastExecutionResult)
        {
            try
            {
                // If no record has this id, the method returns quietly and logs nothing.
                var backupCurrent = await _backupsHistoryService.GetByIdAsync(idBackupOperation);
                if (backupCurrent != null)
                {
                    // If the JSON is invalid, deserialization throws and the catch logs it, so the
                    // record keeps its old state.
                    backupCurrent.LastExecutionResult = JsonConvert.DeserializeObject<IList<IResult>>(LastExecutionResult);
                    backupCurrent.BackupEndTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    backupCurrent.BackupDone = 1;
                    await _backupsHistoryService.UpdateAsync(backupCurrent);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteInApplicactionLog("No fue posible realizar el cambio de estado en el historial de respaldos de la aplicación.");
                Logger.WriteExceptionInLog(ex, "");
            }
        }
        #endregion

        #region Registrando comienzo del respaldo en backupsHistory

        public virtual async Task<long> RegisterNewBackupOperation(CloudService cloudService, string cloudMainFolderId, int ScheduleId, string emailAccount)
        {
            //Agregando el respaldo al historial 
            long idReturn = 0;

            try
            {
                //Registrando el histórico en la base de datos, no te olvides de la fecha/hora del respaldo.
                var _backup = new BackupsHistoryCreate();
                _backup.Account = emailAccount;
                _backup.CloudPlatform = cloudService.ToString();
                _backup.ScheduleId = ScheduleId;
                _backup.CloudFolderId = cloudMainFolderId;
                _backup.ParentCloudId = null;
                // Local time in a fixed-width year-first format, so these strings sort by time
                // when compared as text.
                _backup.BackupDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                var backupCreated = await _backupsHistoryService.CreateAsync(_backup);
                // An id of 0 counts as a failure, but the catch below swallows it, so callers must
                // check for a returned 0.
                if (backupCreated.BackupId == 0)
                {
                    throw new Exception("No se registró la operación en la base de datos.");
                }
                else
                {
                    idReturn = backupCreated.BackupId;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteInApplicactionLog("Error al registrar una nueva operación de respaldo en la base de datos." + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(ex));
            }

            return idReturn;
        }
        #endregion

        #region Actualizando respaldo en backupsHistory

        /// <summary>
        /// Returns false if the record is missing or any step throws, and true only after the
        /// update is saved.
        /// </summary>
        public virtual async Task<bool> UpdateBackupOperation(string IdCloudFolderCurrentBackup, long BackupHistoryId, string LastExecutionResult)
        {
            bool success = false;

            try
            {
                var backup = await _backupsHistoryService.GetByIdAsync(BackupHistoryId);
                if(backup != null)
                {
                    backup.CloudFolderId = IdCloudFolderCurrentBackup;
                    backup.LastExecutionResult = JsonConvert.DeserializeObject<IList<IResult>>(LastExecutionResult);
                    await _backupsHistoryService.UpdateAsync(backup);
                    success = true;
                }
                
            }
            catch (Exception ex)
            {
                Logger.WriteInApplicactionLog("Error al actualizar el registro de operación de respaldo en la base de datos." + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(ex));
            }
            return success;
        }
        #endregion

        #region Borrando respaldo en servicio en la nube

        public virtual async Task DeleteBackupsLoadedInCloud(ICloudProvider cloudDrive, int backupsToKeep, CloudService cloudService, int ScheduleId, int currentIdBackupHistory)
        {
            try
            {
                var backups = await _backupsHistoryService.GetAsync();
                // Keeps only records of this schedule that are not yet deleted, and leaves out the
                // run in progress.
                backups = backups.Where(c => c.ScheduleId == ScheduleId && !c.Deleted && c.BackupId != currentIdBackupHistory).ToList();
                if (backups.Any())
                {
                    // Newest first, then skips the ones to keep. For example, with 5 records and
                    // backupsToKeep 2, the 3 oldest remain for deletion.
                    backups = backups.OrderByDescending(c => c.BackupDateTime).Skip(backupsToKeep).ToList();
                    foreach (var backup in backups)
                    {
                        // The skip happens before this platform check, so records from other
                        // platforms still take up places among the kept backups.
                        if (cloudDrive.CloudService.ToString() == backup.CloudPlatform)
                        {
                            // A record with no folder id is marked deleted without any cloud call.
                            if (!string.IsNullOrEmpty(backup.CloudFolderId))
                            {
                                await cloudDrive.DeleteFile(backup.CloudFolderId);
                            }
                            //Marcando el respaldo nube como eliminado.
                            backup.Deleted = true;
                            // If DeleteFile throws first, this record stays undeleted. Records
                            // already updated in earlier passes stay deleted.
                            await _backupsHistoryService.UpdateAsync(backup);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Unlike the other methods, errors here reach the caller, with the original stack
                // trace.
                throw;
            }
        }
        #endregion
    }
}
