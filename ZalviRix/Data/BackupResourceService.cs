/*
 * Wraps a generated local API client to read, create, update and delete backup resources, and to
 * ask that API to generate database backups. Each async method awaits one client call, prints a
 * console message on ApiException and rethrows. Each synchronous twin runs its async method with
 * Task.Run and blocks on the result, so an API failure reaching a synchronous caller is printed
 * twice. All operations share one Client built in the constructor.
 */
using Ajuste_de_APIS.Utils;
using ZalviRix.Data.Interfaces;
using ZalviRix.Local.Api.Client;
using AlleTia.Commons;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZalviRix.Data
{
    public class BackupResourceService : IBackupResourceService
    {
        /// <summary>
        /// Created once per service instance and reused by every call, together with the HttpClient
        /// it wraps.
        /// </summary>
        private readonly Client _client;

        public BackupResourceService()
        {
            // The base address is read from the LocalApiLink app setting on each construction.
            var backApiUrl = ConfigurationManager.AppSettings["LocalApiLink"];
            // The 30-minute timeout replaces HttpClient's 100-second default, so long calls such
            // as backup generation aren't cancelled early.
            var httpClient = new HttpClient { Timeout = TimeSpan.FromMinutes(30) };
            _client = new Client(backApiUrl, httpClient);
        }

        public IEnumerable<BackupResource> GetListById(int id)
        {
            try
            {
                // Task.Run moves the async call to the thread pool, so its awaits don't resume on
                // the caller's synchronization context. GetAwaiter().GetResult() rethrows the
                // original ApiException instead of an AggregateException, which lets the catch
                // below match it.
                return Task.Run(() => GetListByIdAsync(id)).GetAwaiter().GetResult();
            }
            catch (ApiException e)
            {
                Console.WriteLine(string.Format(ConstantSentences.ErrorGettingResourceList, id, e.Message));
                throw;
            }
        }

        public async Task<IEnumerable<BackupResource>> GetListByIdAsync(int id)
        {
            try
            {
                // The id is treated as a schedule id here, unlike GetByIdAsync where it is a
                // resource id.
                return await _client.BackupResourcesListByScheduleIdAsync(id);
            }
            catch (ApiException e)
            {
                Console.WriteLine(string.Format(ConstantSentences.ErrorGettingResourceList, id, e.Message));
                throw;
            }
        }
        

        public BackupResource GetById(int id)
        {
            try
            {
                return Task.Run(() => GetByIdAsync(id)).GetAwaiter().GetResult();
            }
            catch (ApiException e)
            {
                Console.WriteLine(string.Format(ConstantSentences.ErrorGettingResourceList, id, e.Message));
                throw;
            }
        }
        
        public async Task<BackupResource> GetByIdAsync(int id)
        {
            try
            {
                return await _client.BackupResourceGETAsync(id);
            }
            catch (ApiException e)
            {
                Console.WriteLine(string.Format(ConstantSentences.ErrorGettingResourceList, id, e.Message));
                throw;
            }
        }
        public BackupResource Create(BackupResourceCreateDto itemToCreate)
        {
            try
            {
                // Failures here print ConstantSentences.ResourceCreated joined directly to the
                // exception message.
                return Task.Run(()=>CreateAsync(itemToCreate)).GetAwaiter().GetResult();
            }
            catch (ApiException e)
            {
                Console.WriteLine(ConstantSentences.ResourceCreated + e.Message);
                throw;
            }
        }
        public async Task<BackupResource> CreateAsync(BackupResourceCreateDto itemToCreate)
        {
            try
            {
                return await _client.BackupResourcePOSTAsync(itemToCreate);
            }
            catch (ApiException e)
            {
                Console.WriteLine(ConstantSentences.ResourceCreated + e.Message);
                throw;
            }
        }
        public string CreateBackUp(BackupResource itemToBackup, string backupPath)
        {
            try
            {
                return Task.Run(() => CreateBackUpAsync(itemToBackup, backupPath)).GetAwaiter().GetResult();
            }
            catch (ApiException e)
            {
                Console.WriteLine(ConstantSentences.ResourceCreated + e.Message);
                throw;
            }
        }
        public async Task<string> CreateBackUpAsync(BackupResource itemToBackup, string backupPath)
        {
            // Any ResourceTypeId outside the three database kinds skips the API call, so the
            // method returns this empty string.
            var result = string.Empty; //devolver string del nombre del fichero
            // This runs before the try, so an exception thrown while reading itemToBackup bypasses
            // both catch blocks.
            Logger.WriteInApplicactionLog(string.Format(ConstantSentences.EntityStartToBackup,
                itemToBackup.Id, itemToBackup.ResourceTypeId));
            try
            {
                //en caso de bbdd
                switch (itemToBackup.ResourceTypeId)
                {
                    // MariaDb, MySql and Postgres share one path: the resource and target path are
                    // sent together as a GenerateBackup request, and the API's string reply
                    // becomes the result.
                    case (int)ResurceKindEnum.MariaDb:
                    case (int)ResurceKindEnum.MySql:
                    case (int)ResurceKindEnum.Postgres:
                        var generateBackupResource = new GenerateBackup
                        { BackupResource = itemToBackup, BackupPath = backupPath };
                        result = await _client.GenerateBackupAsync(generateBackupResource);
                        break;
                    default:
                        break;
                }

                return result;
            }
            catch (ApiException e)
            {
                Console.WriteLine(ConstantSentences.ErrorInGenerateBackup + e.Message);
                // Only API errors are also written to the application log; any other exception is
                // printed to the console and rethrown.
                Logger.WriteExceptionInLog(e, ConstantSentences.ExceptiionLog);
                throw;
            }
            catch (Exception e)
            {
                Console.WriteLine(ConstantSentences.ErrorInGenerateBackup + e.Message);
                throw;
            }
        }

        public void Update(BackupResourceUpdateDto itemToUpdate)
        {
            try
            {
                // Although nothing is returned, GetResult still blocks until the update finishes
                // and surfaces its exception.
                Task.Run(()=>UpdateAsync(itemToUpdate)).GetAwaiter().GetResult();
            }
            catch (ApiException e)
            {
                Console.WriteLine(string.Format(ConstantSentences.ErrorUpdating, itemToUpdate.Id, e.Message));
                throw;
            }
        }
        
        public async Task UpdateAsync(BackupResourceUpdateDto itemToUpdate)
        {

            try
            {
                // The same Id is passed both as the route argument and inside the request body.
                await _client.BackupResourcePUTAsync(itemToUpdate.Id, itemToUpdate);
            }
            catch (ApiException e)
            {
                Console.WriteLine(string.Format(ConstantSentences.ErrorUpdating, itemToUpdate.Id, e.Message));
                throw;
            }
        }

        public void Delete(int id)
        {
            try
            {
                 // Blocks until the API confirms the delete; an ApiException is printed here after
                 // DeleteAsync has already printed it.
                 Task.Run(()=>DeleteAsync(id)).GetAwaiter().GetResult();
            }
            catch (ApiException e)
            {
                Console.WriteLine(string.Format(ConstantSentences.ErrorDeleting, id, e.Message));
                throw;
            }
        }
        
        public async Task DeleteAsync(int id)
        {
            try
            {
                // Any ApiException from the client, whatever its status, is printed and rethrown.
                await _client.BackupResourceDeleteAsync(id);
            }
            catch (ApiException e)
            {
                Console.WriteLine(string.Format(ConstantSentences.ErrorDeleting, id,e.Message));
                throw;
            }
        }
    }
}
