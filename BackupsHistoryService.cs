/*
 * Reads, creates and updates backup history records through an HTTP API client built from an
 * app-settings URL. Each blocking method runs its async counterpart on the thread pool and waits
 * for the result. Every API method logs an ApiException to the console and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Threading.Tasks;
using ZalviRix.Local.Api.Client;

public class BackupsHistoryService : ZalviRix.Data.Interfaces.IBackupHistoriService
{
    /// <summary>
    /// Created once in the constructor and shared by every call on this instance.
    /// </summary>
    private readonly Client _client;

    public BackupsHistoryService()
    {
        var connectionUrl =
            ConfigurationManager.AppSettings["ConnectionUrlNewCore"];

        var httpClient = new HttpClient();

        _client = new Client(connectionUrl, httpClient);
    }

    public IEnumerable<BackupsHistory> Get()
    {
        try
        {
            // Task.Run keeps the awaits off the caller's synchronization context so the blocking
            // wait cannot deadlock on it, and GetAwaiter().GetResult() rethrows the original
            // exception instead of an AggregateException, so this ApiException catch can match.
            return Task.Run(() => GetAsync()).GetAwaiter().GetResult();
        }
        catch (ApiException exception)
        {
            Console.WriteLine("Catched exception in main is: " + exception.Message);
            // A bare throw keeps the original stack trace after logging.
            throw;
        }
    }

    public async Task<IEnumerable<BackupsHistory>> GetAsync()
    {
        try
        {
            var backupsHistory = await _client.GetBackupsHistoryAsync();

            return backupsHistory;
        }
        catch (ApiException exception)
        {
            Console.WriteLine("Catched exception in GetAsync task is: " + exception.Message);
            throw;
        }
    }

    public BackupsHistory GetById(long id)
    {
        try
        {
            return Task.Run(() => GetByIdAsync(id)).GetAwaiter().GetResult();
        }
        catch (ApiException exception)
        {
            Console.WriteLine($"Catched exception in GetById {id} task is: " + exception.Message);
            throw;
        }
    }

    public async Task<BackupsHistory> GetByIdAsync(long id)
    {
        try
        {
            // The long id is narrowed to int; in the default unchecked context 2147483648 becomes
            // -2147483648.
            var backupsHistory = await _client.BackupHistoryGETAsync((int)id);

            return backupsHistory;
        }
        catch (ApiException exception)
        {
            Console.WriteLine($"Catched exception in GetById task {id} is: " + exception.Message);
            throw;
        }
    }

    public BackupsHistory Create(BackupsHistoryCreate itemToCreate)
    {
        try
        {
            return Task.Run(() => CreateAsync(itemToCreate)).GetAwaiter().GetResult();
        }
        catch (ApiException exception)
        {
            Console.WriteLine("Catched exception in Create task is: " + exception.Message);
            throw;
        }
    }

    public async Task<BackupsHistory> CreateAsync(BackupsHistoryCreate itemToCreate)
    {
        try
        {
            // Returns the record as the server sends it back, not the input object.
            return await _client.BackupHistoryPOSTAsync(itemToCreate);
        }
        catch (ApiException exception)
        {
            Console.WriteLine("Catched exception in CreateAsync task is: " + exception.Message);
            throw;
        }
    }

    public void Update(BackupsHistory itemToUpdate)
    {
        try
        {
            Task.Run(() => UpdateAsync(itemToUpdate)).GetAwaiter().GetResult();
        }

        catch (ApiException exception)
        {
            // The log message names the item by ScheduleId, although the request itself is
            // addressed by BackupId.
            Console.WriteLine($"Catched exception in Update {itemToUpdate.ScheduleId} task is: " + exception.Message);
            throw;
        }
    }

    public async Task UpdateAsync(BackupsHistory itemToUpdate)
    {
        try
        {
            // The record's BackupId selects the resource, and the whole object is sent as the
            // request body.
            await _client.BackupHistoryPUTAsync(itemToUpdate.BackupId, itemToUpdate);
        }

        catch (ApiException exception)
        {
            Console.WriteLine($"Catched exception in Update {itemToUpdate.ScheduleId} task is: " + exception.Message);
            throw;
        }
    }

    public void Delete(long id)
    {
    }

    public async Task DeleteAsync(long id)
    {
    }
}
