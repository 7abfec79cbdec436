/*
 * Builds a schedule service whose API client targets the given base URL, and creates a new HTTP
 * client for every service it returns.
 */
using ZalviRix.Data.Services;
using ZalviRix.Data.Interfaces;
using ZalviRix.Local.Api.Client;
using System.Net.Http;

namespace ZalviRix.Data.Factories
{

    public static class ScheduleServiceFactory
    {
        /// <summary>
        /// Each call returns a new ScheduleService instance.
        /// </summary>
        public static IScheduleService CreateScheduleService(string baseUrl)
        {
            var httpClient = new HttpClient();
            // The API client is given both the base URL and this HTTP client.
            var api = new Client(baseUrl, httpClient);

            return new ScheduleService(api);
        }
    }
}
