/*
 * Gives a task's directories through the local API client, each operation in two forms. The async
 * form returns the client's task as it is; the blocking form passes it to Run. Run waits for the
 * call, writes an API error to the console with a message naming the task or directory, and
 * rethrows it, so blocking callers still see the failure.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Threading.Tasks;
using ZalviRix.Data.Interfaces;
using ZalviRix.Local.Api.Client;
using ZalviRix.Shared;

/// <summary>
/// The folders of a backup task, kept by the local API.
/// </summary>
public class DirectoriesService : IDirectoriesService
{
    private readonly Client _client;

    public DirectoriesService()
    {
        // Read once per service; the client keeps this base for its whole life.
        var baseUrl = ConfigurationManager.AppSettings[Constants.ZalviRixLocalApiBaseurl];
        _client = new Client(baseUrl, new HttpClient());
    }

    public IEnumerable<Directory> Get(int taskId)
    {
        return Run(() => GetAsync(taskId), $"Couldn't get directories of schedule {taskId}.");
    }

    public async Task<IEnumerable<Directory>> GetAsync(int taskId)
    {
        return await _client.DirectoriesGetListAsync(taskId);
    }

    public Directory GetDirectoryItemById(int taskId, long directoryId)
    {
        return Run(() => GetDirectoryItemByIdAsync(taskId, directoryId), $"Couldn't get directory {directoryId}.");
    }

    public Task<Directory> GetDirectoryItemByIdAsync(int taskId, long directoryId)
    {
        return _client.DirectoriesGetItemAsync(taskId, directoryId);
    }

    public Directory Create(int taskId, DirectoryCreate itemToCreate)
    {
        return Run(() => CreateAsync(taskId, itemToCreate), $"Couldn't add a directory to schedule {taskId}.");
    }

    public Task<Directory> CreateAsync(int taskId, DirectoryCreate itemToCreate)
    {
        return _client.DirectoryAddAsync(taskId, itemToCreate);
    }

    public void CreateList(int taskId, IEnumerable<DirectoryCreate> itemToCreate)
    {
        // The client's call gives a plain Task, so it is wrapped into one returning true to fit
        // Run's generic signature; the true is dropped.
        Run(async () => { await CreateAsyncList(taskId, itemToCreate); return true; }, $"Couldn't add directories to schedule {taskId}.");
    }

    public Task CreateAsyncList(int taskId, IEnumerable<DirectoryCreate> itemToCreate)
    {
        return _client.DirectoryAddListAsync(taskId, itemToCreate);
    }

    public void Update(int taskId, Directory itemToUpdate)
    {
        Run(() => _client.DirectoryUpdateAsync(taskId, itemToUpdate), $"Couldn't update directory {itemToUpdate.DirectoryId}.");
    }

    public Task UpdateAsync(int taskId, Directory itemToUpdate)
    {
        return _client.DirectoryUpdateAsync(taskId, itemToUpdate);
    }

    /// <summary>
    /// True once the local API has deleted the directory; its errors are rethrown.
    /// </summary>
    public bool Delete(int taskId, long directoryId)
    {
        // Returns true on every path that does not throw, so false never comes back.
        return Run(async () => { await DeleteAsync(taskId, directoryId); return true; }, $"Couldn't delete directory {directoryId}.");
    }

    public Task DeleteAsync(int taskId, long directoryId)
    {
        return _client.DirectoriesDeleteAsync(taskId, directoryId);
    }

    private static T Run<T>(Func<Task<T>> call, string error)
    {
        try
        {
            // Task.Run starts the call on the thread pool, so blocking here cannot deadlock on a
            // UI thread's context. GetAwaiter().GetResult() rethrows the call's own exception
            // rather than an AggregateException, which is what lets the ApiException catch below
            // match.
            return Task.Run(call).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine(error + " " + e.Message);
            // A bare throw keeps the original stack; other exception types pass through without
            // the console line.
            throw;
        }
    }
}
