using System.Configuration;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using ZalviRix.Commons.AFClient.Models;

namespace ZalviRix.Commons.AFClient
{
    /// <summary>
    /// Remote functions of the status receiver, whose address is the setting TaskStatusUrl.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Posts a task's progress as JSON; a failed call throws.
        /// </summary>
        public static void SendTaskStatus(TaskProgressApi task)
        {
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                web.UploadString(ConfigurationManager.AppSettings["TaskStatusUrl"], JsonConvert.SerializeObject(task));
            }
        }
    }
}
