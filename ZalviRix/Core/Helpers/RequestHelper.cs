using System.Configuration;
using System.Threading.Tasks;
using RestSharp;

namespace ZalviRix.Core.Helpers
{
    /// <summary>
    /// Routes of the update server; its address is the setting UpdatesApiBaseUrl.
    /// </summary>
    public static class ApiEndpoints
    {
        public static string GetLastVersion => ConfigurationManager.AppSettings["UpdatesApiBaseUrl"] + "/api/PublishedVersions/GetLastVersion";
    }

    public static class RequestHelper
    {
        /// <summary>
        /// GET of the given address; the response is returned whatever its status.
        /// </summary>
        public static Task<IRestResponse> MakeRequest_Async(string url)
        {
            return new RestClient(url).ExecuteAsync(new RestRequest(Method.GET));
        }
    }
}
