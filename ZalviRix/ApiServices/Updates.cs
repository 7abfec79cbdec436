/*
 * Fetches the latest published version of a product from the API and maps the response's "Data"
 * object into a PublishedVersion, returning null whenever the status is not OK.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Helpers;
using Newtonsoft.Json;
using RestSharp;

namespace ZalviRix.ApiServices
{
    public static class Updates
    {
        public static async Task<PublishedVersion> GetLastVersion(string productId)
        {
            // The product id is appended as a path segment after the endpoint.
            var response = await RequestHelper.MakeRequest_Async(ApiEndpoints.GetLastVersion + "/" + productId);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                // Values are dynamic so the nested "Data" object can be indexed by key; a response
                // without "Data" makes the dictionary indexer throw.
                var versionData = JsonConvert.DeserializeObject<Dictionary<string , dynamic>>(response.Content);

                string versionId = versionData["Data"]["Id"];
                string productID = versionData["Data"]["ProductId"];
                string versionName = versionData["Data"]["Name"];
                string entryDate = versionData["Data"]["EntryDate"];

                return new PublishedVersion
                {
                    Id = versionId,
                    EntryDate = entryDate,
                    Name = versionName,
                    ProductId = productID
                };
            }

            // Callers must null-check, since every non-OK status ends here.
            return null;
        }
    }
}
