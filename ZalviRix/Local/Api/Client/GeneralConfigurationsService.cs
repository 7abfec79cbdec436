/*
 * Wraps the local API client for the machine's general configuration: Get and Update block until
 * the request ends, while GetAsync returns the task. An ApiException is written to the console and
 * then rethrown.
 */
using System;
using System.Configuration;
using System.Net.Http;
using System.Threading.Tasks;
using ZalviRix.Shared;

namespace ZalviRix.Local.Api.Client
{
    /// <summary>
    /// The general configuration of this computer (notifications, alias, working drive...), kept
    /// by the local API.
    /// </summary>
    public class GeneralConfigurationsService
    {
        private readonly Client _client;

        public GeneralConfigurationsService()
        {
            var baseUrl = ConfigurationManager.AppSettings[Constants.ZalviRixLocalApiBaseurl];
            // Each service instance gets its own HttpClient, and the Client adds a trailing slash
            // to the base URL.
            _client = new Client(baseUrl, new HttpClient());
        }

        public GeneralConfiguration Get()
        {
            try
            {
                // Task.Run keeps GetResult from deadlocking on a caller's synchronization context.
                // GetResult rethrows the original exception rather than an AggregateException,
                // which is why the catch below can match ApiException.
                return Task.Run(() => GetAsync()).GetAwaiter().GetResult();
            }
            catch (ApiException e)
            {
                Console.WriteLine("Couldn't get the general configuration. " + e.Message);
                // A bare throw keeps the stack trace, and other exception types pass through
                // without being logged.
                throw;
            }
        }

        public Task<GeneralConfiguration> GetAsync()
        {
            return _client.GeneralConfigurationGETAsync();
        }

        public void Update(GeneralConfiguration configuration)
        {
            try
            {
                Task.Run(() => _client.GeneralConfigurationPUTAsync(configuration)).GetAwaiter().GetResult();
            }
            catch (ApiException e)
            {
                Console.WriteLine("Couldn't update the general configuration. " + e.Message);
                throw;
            }
        }
    }
}
