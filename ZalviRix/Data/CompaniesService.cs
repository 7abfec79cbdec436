/*
 * Gives blocking and async access to the companies under a schedule through a generated local API
 * client. The constructor builds one client from the base URL in app settings, and the get, create
 * and delete methods share it. Each blocking method runs its async counterpart on the thread pool
 * and waits for it. Each async method calls the client, writes the message of any ApiException to
 * the console and rethrows it unchanged.
 */
using ZalviRix.Local.Api.Client;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Threading.Tasks;
using ZalviRix.Data.Interfaces;
namespace ZalviRix.Data
{
    public class CompaniesService : ICompaniesService
    {
        /// <summary>
        /// Built once per service instance, so the get, create and delete calls of that instance
        /// reuse the same client.
        /// </summary>
        private readonly Client _client;

        public CompaniesService()
        {
            // AppSettings returns null for a missing key, and that null is handed to the client as
            // it is.
            var baseUrl = ConfigurationManager.AppSettings["ZalviRix:LocalApiBaseUrl"];

            var httpClient = new HttpClient();
            _client = new Client(baseUrl, httpClient);
        }

        public IEnumerable<Company> Get(long id)
        {
            try
            {
                // Task.Run starts GetAsync on the thread pool, so its awaits do not try to resume
                // on a synchronization context held by this blocked thread.
                // GetAwaiter().GetResult() rethrows the ApiException itself rather than wrapping
                // it in an AggregateException, which lets the catch below match it.
                var response = Task.Run(() => GetAsync(id)).GetAwaiter().GetResult();
                return response;
            }
            catch (ApiException ex)
            {
                // GetAsync has already written this message, so one failed request shows up twice
                // on the console.
                Console.WriteLine("Request failed. " + ex.Message);
                throw;
            }
        }

        public async Task<IEnumerable<Company>> GetAsync(long id)
        {
            try
            {
                return await _client.SchedulesCompaniesGetAsync(id);
            }
            catch (ApiException ex)
            {
                Console.WriteLine("Request failed. " + ex.Message);
                throw;
            }
        }
        public Company GetById(long id, long companyId)
        {
            throw new NotImplementedException();
        }

        public async Task<Company> GetByIdAsync(long id, long companyId)
        {
            throw new NotImplementedException();
        }

        public Company Create(long id, CompanyCreate itemToCreate)
        {
            try
            {
                var response = Task.Run(() => CreateAsync(id, itemToCreate)).GetAwaiter().GetResult();
                return response;
            }
            catch (ApiException ex)
            {
                Console.WriteLine("Request failed. " + ex.Message);
                throw;
            }
        }

        public async Task<Company> CreateAsync(long id, CompanyCreate itemToCreate)
        {
            try
            {
                return await _client.ScheduleAddCompanyAsync((int)id, itemToCreate);
            }
            catch (ApiException ex)
            {
                Console.WriteLine("Request failed. " + ex.Message);
                throw;
            }
        }

        public void Delete(long id, long companyId)
        {
            try
            {
                Task.Run(() => DeleteAsync(id, companyId)).GetAwaiter().GetResult();
            }
            catch (ApiException ex)
            {
                // The company id is included so the log shows which deletion failed.
                Console.WriteLine($"(Company {companyId}) Request failed. " + ex.Message);
                throw;
            }
        }

        public async Task DeleteAsync(long id, long companyId)
        {
            try
            {
                await _client.ScheduleDeleteCompanyAsync(id, companyId);
            }
            catch (ApiException ex)
            {
                Console.WriteLine($"(Company {companyId}) Request failed. " + ex.Message);
                throw;
            }
        }

        public void Update(long id, Company itemToUpdate)
        {
            throw new NotImplementedException();
        }

        public Task UpdateAsync(long id, Company itemToUpdate)
        {
            throw new NotImplementedException();
        }

        public void CreateList(long id, IEnumerable<CompanyCreate> itemToCreate)
        {
            try
            {
                Task.Run(() => CreateAsyncList(id, itemToCreate)).GetAwaiter().GetResult();
            }
            catch (ApiException ex)
            {
                Console.WriteLine("Request failed. " + ex.Message);
                throw;
            }
        }

        public async Task CreateAsyncList(long id, IEnumerable<CompanyCreate> itemToCreate)
        {
            try
            {
                // Sends the whole collection in a single request rather than one call per company.
                await _client.ScheduleAddCompanyListAsync((int)id, itemToCreate);
            }
            catch (ApiException ex)
            {
                Console.WriteLine("Request failed. " + ex.Message);
                throw;
            }
        }
    }
}
