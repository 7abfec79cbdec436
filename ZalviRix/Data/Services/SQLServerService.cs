/*
 * Lists SQL Server instances through the local API client, addressed by the ApiBaseUrl app
 * setting. The constructor keeps a client whose HttpClient allows 30-minute requests. The static
 * listing call builds its own client with default settings, so it needs no constructed instance.
 */
using ZalviRix.Local.Api.Client;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZalviRix.Data.Services
{
    public class SQLServerService
    {
        private readonly Client _client;

        public SQLServerService()
        {
            var baseUrl = ConfigurationManager.AppSettings["ApiBaseUrl"];
            var httpClient = new System.Net.Http.HttpClient
            {
                Timeout = TimeSpan.FromMinutes(30)
            };
            _client = new Client(baseUrl, httpClient);
        }
        public static async Task<IList<string>> GetLocalInstancesList()
        {
            try
            {
                var httpClient = new HttpClient();
                var client = new Client(ConfigurationManager.AppSettings["ApiBaseUrl"], httpClient);
                var instances = await client.GetSqlServerInstancesListAsync();
                // The instance names from the API result are copied into a list; any error is
                // rethrown unchanged.
                return instances.Instances.ToList();
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
