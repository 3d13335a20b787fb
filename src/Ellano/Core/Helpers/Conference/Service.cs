/*
 * Sends one HTTP request to a URL, in both asynchronous and blocking forms. Each call builds a
 * fresh RestClient, can serialize a payload into a JSON body, then executes the request and
 * discards the response, so no status or body reaches the caller.
 */
using RestSharp;
using System;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading.Tasks;

namespace Ellano.Core.Helpers.Conference {
    static class Service {
        public async static Task ExecuteAsync(string url, Method apitype, object obj = null) {
            // The callback accepts the server certificate only when the platform reports no SSL
            // policy errors.
            var client = new RestClient(new RestClientOptions(url) { RemoteCertificateValidationCallback = (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; } });
            // The resource path is empty because the full endpoint, including any id, is already
            // in url.
            var request = new RestRequest("", apitype);

            if (obj != null) {
                string postdata = JsonSerializer.Serialize(obj);
                // RestSharp uses the parameter name as the content type, so the serialized object
                // is sent as an application/json body.
                request.AddParameter("application/json", postdata, ParameterType.RequestBody);
            }
            await client.ExecuteAsync(request);
        }
        public static void Execute(string url, Method apitype, object obj = null) {
            var client = new RestClient(new RestClientOptions(url) { RemoteCertificateValidationCallback = (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; } });
            var request = new RestRequest("", apitype);
            if (obj != null) {
                string postdata = JsonSerializer.Serialize(obj);
                request.AddParameter("application/json", postdata, ParameterType.RequestBody);
            }
            client.Execute(request);
        }
    }
}
