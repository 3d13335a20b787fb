/*
 * Posts a JSON string to a log endpoint, reading the base address and path from ApiLogSettings
 * configuration on each call.
 */
using RestSharp;
using System;
using System.Threading.Tasks;
using Ellano.Configurations;

namespace Ellano.Helpers {
    public class ApiLogHelper {
        public static async Task SaveAsync(string jsonObj) {
            var logDomain = ConfigurationRegistry.Configuration["ApiLogSettings:LogDomain"];
            var logUrl = ConfigurationRegistry.Configuration["ApiLogSettings:LogUrl"];

            var client = new RestClient(logDomain);
            var restRequest = new RestRequest(resource: logUrl, Method.POST);
            restRequest.AddHeader("Accept", "application/json");
            restRequest.Parameters.Clear();
            // For a RequestBody parameter, the name acts as the content type, and the string is
            // sent unchanged.
            restRequest.AddParameter("application/json", jsonObj, ParameterType.RequestBody);
            var response = await client.ExecuteAsync(restRequest);
        }
    }
}
