/*
 * Converts between the Companies holder and the local API client types for a schedule's companies.
 * AddNewCompany maps a list to CompanyCreate items and sends them in one CreateList call,
 * GetSavedCompanies reads them back from the schedule, and RemoveCompany deletes one by id. The
 * User field maps to UserDb in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using ZalviRix.Data;
using ZalviRix.Local.Api.Client;
using AlleTia.Commons;

namespace AlleTia.Schemas
{
    public class Companies
    {
        public long CompanyId;
        public string CompanyName;
        public string Created;
        public string Instance;
        public string User;
        public string Password;
        public string Type { get; set; }
        public int ScheduleId { get; set; }

        /// <summary>
        /// The schedule id comes from the first item only, so every entry is saved under it. An
        /// empty list sends an empty batch under schedule 0 and returns 0, and CompanyId is never
        /// sent.
        /// </summary>
        public static int AddNewCompany(List<Companies> companiesList)
        {
            int scheduleId = 0;

            if (companiesList.Any())
                scheduleId = companiesList.First().ScheduleId;

            List<CompanyCreate> companyCreate = new List<CompanyCreate>();
            foreach (var cmp in companiesList)
            {
                var c = new CompanyCreate();
                c.CompanyName = cmp.CompanyName;
                c.Created = cmp.Created;
                c.UserDb = cmp.User;
                c.Instance = cmp.Instance;
                c.Password = cmp.Password;
                c.Type = cmp.Type;
                companyCreate.Add(c);
            }

            new CompaniesService().CreateList(scheduleId, companyCreate);

            return companyCreate.Count();
        }

        public static List<Companies> GetSavedCompanies(int scheduleId)
        {
            List<Companies> companiesList = new List<Companies>();

            // Any failure is logged, and the method returns whatever was collected so far,
            // possibly an empty list; returned items leave ScheduleId at 0.
            try
            {
                ScheduleService scheduleService = new ScheduleService();
                var schedule = scheduleService.GetById(scheduleId);

                if (schedule != null && schedule.Companies.Any())
                {
                    foreach (var cmp in schedule.Companies)
                    {
                        Companies c = new Companies() { CompanyId = cmp.CompanyId, CompanyName = cmp.CompanyName, Created = cmp.Created, Password = cmp.Password, User = cmp.UserDb, Instance = cmp.Instance, Type = cmp.Type };
                        companiesList.Add(c);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.WriteInApplicactionLog("Error al intentar obtener la lista de empresas registradas para respaldar.");
                Logger.WriteExceptionInLog(ex, "");
            }

            return companiesList;
        }

        /// <summary>
        /// Returns true whenever Delete returns; an exception from the service propagates instead.
        /// </summary>
        public static bool RemoveCompany(long empresaId)
        {
            new CompaniesService().Delete(0, empresaId);
            return true;
        }
    }
}
