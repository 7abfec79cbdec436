/*
 * Fetches the schedule list for callers through a schedule service built once, at construction,
 * against a fixed local address. Each call awaits that service and writes a console line on
 * success or on failure.
 */
using ZalviRix.Data.Factories;
using ZalviRix.Data.Interfaces;
using ZalviRix.Local.Api.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalviRix.Data.PublicServices
{
    public class DataAccessService
    {
        private readonly IScheduleService _scheduleService;

        public DataAccessService()
        {
            _scheduleService = ScheduleServiceFactory.CreateScheduleService("https://localhost:5002");
        }
        
        public async Task<IEnumerable<Schedule>> SchedulesList() {
            try
            {
                var response = await _scheduleService.GetAsync();
                Console.WriteLine("Schedules");

                return response;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error : {ex.Message}");
                // Rethrows after logging, so callers still get the original exception and stack
                // trace.
                throw;
            }
        }
        
        
    }
}
