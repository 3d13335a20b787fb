using Ellano.Configurations;

namespace Ellano.Core.Loggers
{
    using RestSharp;
    using System.Threading.Tasks;

    /// <summary>
    /// A helper class for logging Api activity.
    /// </summary>
    public class ApiLogHelper
    {
        /// <summary>
        /// Protected constructor to prevent direct instantiation.
        /// </summary>
        protected ApiLogHelper()
        {
        }

        /// <summary>
        /// Saves the API log object.
        /// </summary>
        /// <param name="jsonObj">The json object so can go to different database</param>
        public static async Task SaveAsync(string jsonObj)
        {
            var logDomain = ConfigurationRegistry
                .Configuration["ApiLogSettings:LogDomain"];
            var logUrl = ConfigurationRegistry.Configuration["ApiLogSettings:LogUrl"];

            // Only a missing LogDomain key skips sending. An empty value is not null, so it still
            // reaches the RestClient constructor.
            if (logDomain != null)
            {
                using var client = new RestClient(logDomain);
                var restRequest = new RestRequest(logUrl, Method.Post);

                restRequest.AddHeader("Accept", "application/json");
                // The raw string becomes the body as is, with application/json as its content
                // type.
                restRequest.AddParameter("application/json", jsonObj, ParameterType.RequestBody,
                    true);

                // The returned response is discarded, so a failed send is not reported to the
                // caller.
                await client.ExecuteAsync(restRequest, default);
            }
        }
    }
}
