/*
 * Tests integrations end to end through the generic route. An integration-type data API is
 * imported, and a provider is saved whose service, under the same code, points at a small HTTP
 * endpoint on loopback. Calls are then checked for the mapped message, the services log, queue
 * listing and source handling. ClientAsync logs in and runs DefineAsync once per process: the
 * first caller creates the setup task under a lock, and every test awaits that same task, so the
 * shared data API and provider exist before any test uses them. Some tests import their own data
 * APIs and providers, or read the tenant's MongoDB log collection directly.
 */
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text;
using MongoDB.Bson;
using MongoDB.Driver;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Integrations (ProviderManager, IntegratorManager, SourceManager) through the generic route: an
    /// integration-type data API (ApiTypeId 2) hands its call to the service whose code is its
    /// module_method, which calls an HTTP endpoint on this machine.
    /// </summary>
    [Collection("Program")]
    public class IntegrationTests
    {
        /// <summary>
        /// Guards the single assignment of _defined, which holds the shared setup task.
        /// </summary>
        private static readonly object Gate = new();
        private static Task _defined;
        /// <summary>
        /// Set by DefineAsync and read only after _defined has been awaited.
        /// </summary>
        private static long _providerId;
        private readonly ProgramFixture _program;

        public IntegrationTests(ProgramFixture program) => _program = program;

        private async Task<HttpClient> ClientAsync()
        {
            var client = await _program.LoginAsAdminAsync();
            // Under the lock, the first caller creates the task and later callers reuse it; a
            // failed setup stays as a faulted task, so every later await rethrows that failure.
            lock (Gate) _defined ??= DefineAsync(client);
            await _defined;
            return client;
        }

        /// <summary>
        /// An endpoint on 127.0.0.1 (a free port): /order/{id} answers 200 with the id in a JSON body,
        /// /order/0 answers 500.
        /// </summary>
        private static string StartEndpoint()
        {
            // Same free-port probe as elsewhere: bind to port 0, read the port, release it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    // The last URL segment is the id, so /order/42 gives "42" and status 200,
                    // while /order/0 gives status 500; both answers carry the JSON body.
                    var id = context.Request.Url.Segments.Last();
                    context.Response.StatusCode = id == "0" ? 500 : 200;
                    await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes("{\"status\":\"ok\",\"orderid\":\"" + id + "\"}"));
                    context.Response.Close();
                }
            });
            // The base URL is stored as the provider's url setting, alongside each service's
            // relative Url.
            return $"http://127.0.0.1:{port}/";
        }

        /// <summary>
        /// The data API orders/send (integration type, imported from its export file) and a provider
        /// whose service orders_send calls the endpoint and maps status "ok" to "Order accepted".
        /// </summary>
        private static async Task DefineAsync(HttpClient client)
        {
            // Registers the routes of all four managers, as the provider, integrator, source and
            // data API calls below need them.
            await RefreshAsync(client, "Ellano.Platform.Integrations.Managers.ProviderManager", "Ellano.Platform.Integrations.Managers.IntegratorManager",
                "Ellano.Platform.Integrations.Managers.SourceManager", "Ellano.Platform.DataSources.Managers.DataApiManager");
            var file = new MultipartFormDataContent();
            // Module orders, method send, ParamName1 orderid and apiType Integration, imported
            // under ellano/platform, give the route orders/send/orderid/{id}.
            file.Add(new StringContent("<DataApi><DataApiUniqueId><StaticKey>orders_send</StaticKey></DataApiUniqueId><ApiName>Send Order</ApiName>" +
                "<PackageName>ellano</PackageName><AppName>platform</AppName><ModuleName>orders</ModuleName><MethodName>send</MethodName>" +
                "<executionType>MetaQuery</executionType><RequestType>Get</RequestType><ParamName1>orderid</ParamName1><apiType>Integration</apiType></DataApi>"), "file", "orders_send.xml");
            // Result asserts success and parses the result text; its DataApiId links the service
            // below to this API.
            var dataApi = Result(await Json(await client.PostAsync("apis/v4/ellano/platform/dataapis/import/np", file)));
            // ServiceCode orders_send matches the imported StaticKey, and ServiceResponses maps
            // status "ok" to the message "Order accepted".
            var provider = await Json(await client.PostAsJsonAsync("apis/v4/ellano/integrations/providers/saveprovider", new
            {
                ProviderName = "Local", UniqueId = "local_provider", IntegratorType = 1, StatusId = 1,
                ProviderSettings = new[] { new { SettingName = "url", SettingValue = StartEndpoint(), SettingTypeId = 1 } },
                Services = new[] { new { ServiceName = "Order", ServiceCode = "orders_send", UniqueId = "local_order", ServiceTypeId = 2, DataApiId = dataApi.GetProperty("DataApiId").GetInt64(),
                    Url = "order/{{orderid}}", ServiceResponses = new[] { new { PropertyName = "status", PropertyValue = "ok", ResponseMessage = "Order accepted" } } } }
            }));
            Assert.True(provider.GetProperty("status").GetInt32() == 0, provider.ToString());
            // Kept for the source test, which adds a service to this provider.
            _providerId = Result(provider).GetProperty("ProviderId").GetInt64();
        }

        [Fact]
        public async Task AServiceRunsByItsCodeAndGivesTheMappedResponse()
        {
            var client = await ClientAsync();

            // Trace: orderid 42 fills order/{{orderid}} as order/42, the endpoint answers 200 with
            // status "ok" and orderid "42", and "ok" maps to "Order accepted".
            var response = await Json(await client.GetAsync("apis/v4/ellano/platform/orders/send/orderid/42"));

            Assert.Equal("Order accepted", response.GetProperty("message").GetString());
            Assert.Equal("42", Result(response).GetProperty("orderid").GetString());
        }

        [Fact]
        public async Task AServiceCalledWithoutParametersGivesTheMappedResponse()
        {
            var client = await ClientAsync();
            var file = new MultipartFormDataContent();
            // No ParamName is given, so the route is orders/last with no parameter segments.
            file.Add(new StringContent("<DataApi><DataApiUniqueId><StaticKey>orders_last</StaticKey></DataApiUniqueId><ApiName>Last Order</ApiName>" +
                "<PackageName>ellano</PackageName><AppName>platform</AppName><ModuleName>orders</ModuleName><MethodName>last</MethodName>" +
                "<executionType>MetaQuery</executionType><RequestType>Get</RequestType><apiType>Integration</apiType></DataApi>"), "file", "orders_last.xml");
            var dataApi = Result(await Json(await client.PostAsync("apis/v4/ellano/platform/dataapis/import/np", file)));
            // A fixed Url (order/7) and a new endpoint of its own, so no value from the call is
            // needed.
            await PostAsync(client, "ellano/integrations/providers/saveprovider", new
            {
                ProviderName = "Local last", UniqueId = "local_last_provider", IntegratorType = 1, StatusId = 1,
                ProviderSettings = new[] { new { SettingName = "url", SettingValue = StartEndpoint(), SettingTypeId = 1 } },
                Services = new[] { new { ServiceName = "Last order", ServiceCode = "orders_last", UniqueId = "local_last", ServiceTypeId = 2, DataApiId = dataApi.GetProperty("DataApiId").GetInt64(),
                    Url = "order/7", ServiceResponses = new[] { new { PropertyName = "status", PropertyValue = "ok", ResponseMessage = "Order accepted" } } } }
            });

            var response = await Json(await client.GetAsync("apis/v4/ellano/platform/orders/last"));

            Assert.Equal("Order accepted", response.GetProperty("message").GetString());
        }

        [Fact]
        public async Task AServiceWithTheQueueEnabledIsListedWithItsQueueCounts()
        {
            var client = await ClientAsync();
            // No provider settings and no data API; the only setting is EnableQL set to "1" (type
            // 38) on the service.
            await PostAsync(client, "ellano/integrations/providers/saveprovider", new
            {
                ProviderName = "Local queue", UniqueId = "local_queue_provider", IntegratorType = 1, StatusId = 1, ProviderSettings = new object[0],
                Services = new[] { new { ServiceName = "Queued order", ServiceCode = "orders_queued", UniqueId = "local_queued", ServiceTypeId = 2, Url = "order",
                    ServiceSettings = new[] { new { SettingName = "EnableQL", SettingValue = "1", SettingTypeId = 38 } } } }
            });

            // plantCode is the literal text "undefined", and the date range is wide enough to
            // cover any run date.
            var listed = await GetAsync(client, "ellano/integrations/integrator/getserviceintegrators/plantCode/undefined/fromdate/2020-01-01/todate/2100-01-01");

            // The entries are strings, so the service is found by its code appearing in an entry's
            // text.
            Assert.Contains(listed.EnumerateArray(), entry => entry.GetString().Contains("orders_queued"));
        }

        [Fact]
        public async Task AFailingCallIsWrittenToTheServicesLog()
        {
            var client = await ClientAsync();

            // orderid 0 makes the endpoint answer 500, which surfaces as status 2.
            var response = await Json(await client.GetAsync("apis/v4/ellano/platform/orders/send/orderid/0"));

            Assert.Equal(2, response.GetProperty("status").GetInt32());
            // The bearer session id is used below to pick this call's log entry out of entries
            // left by earlier runs.
            var session = client.DefaultRequestHeaders.Authorization.Parameter;
            // The tenant's MongoDB database has the same name as its PostgreSQL one; entries are
            // filtered on the integrator-and-code name.
            var logged = new MongoClient(ProgramFixture.Mongo).GetDatabase(TenantDb()).GetCollection<BsonDocument>("ellanodatasources_apilogitems")
                .Find(Builders<BsonDocument>.Filter.Eq("ApiName", "Default Integrator_orders_send")).ToList();
            // "Internal Server Error" is the HTTP reason phrase for 500.
            Assert.Contains(logged, item => item["Identity"].AsString.Contains(session) && item["ExceptionMessage"] == "Internal Server Error");
        }

        [Fact]
        public async Task ARecordWrittenWithASourceNameHeaderCarriesTheSource()
        {
            var client = await ClientAsync();
            // The source must exist under the name that the header below sends.
            var source = await PostAsync(client, "ellano/platform/sources/save", new { SourceName = "Shop", Description = "Web shop" });
            var integrator = await PostAsync(client, "ellano/integrations/integrator/saveintegrator", new { IntegratorName = "Shop orders", IntegratorType = 1 });
            // Added to the provider from the shared setup.
            var service = await PostAsync(client, "ellano/integrations/providers/saveservice", new { ProviderId = _providerId, ServiceName = "Stock", ServiceCode = "stock_send", UniqueId = "local_stock", ServiceTypeId = 2, Url = "stock" });
            var save = new HttpRequestMessage(HttpMethod.Post, "apis/v4/ellano/integrations/integrator/saveserviceintegrator")
            {
                Content = JsonContent.Create(new { IntegratorId = integrator.GetProperty("IntegratorId").GetInt64(), ServiceId = service.GetProperty("ServiceId").GetInt64(), DisplayText = "Shop orders" })
            };
            // The header is set on this request only, not on the client's default headers.
            save.Headers.Add("SourceName", "Shop");

            // The answer is not checked; the listing below shows the effect.
            await client.SendAsync(save);

            var listed = await GetAsync(client, $"ellano/integrations/integrator/getserviceintegratorsbyintegratorid/integratorid/{integrator.GetProperty("IntegratorId").GetInt64()}");
            // The first listed service integrator must carry the Shop source's id.
            Assert.Equal(source.GetProperty("SourceId").GetInt64(), listed[0].GetProperty("SourceId").GetInt64());
        }

        [Fact]
        public async Task SourceSettingsAreListedAllOrByTheirRefGuid()
        {
            var client = await ClientAsync();
            // A random value and refGuid let both listings be matched to this one save.
            var (value, refGuid) = ("till-" + Guid.NewGuid().ToString("N")[..6], Guid.NewGuid().ToString("N"));
            await client.PostAsJsonAsync("apis/v4/ellano/platform/sources/savesourcesetting", new { RefGuid = refGuid, Value = value });

            var all = await GetAsync(client, "ellano/platform/sources/getsourcesettings");
            // The refGuid as an extra segment narrows the listing to that setting.
            var byRefGuid = await GetAsync(client, "ellano/platform/sources/getsourcesettings/" + refGuid);

            Assert.Contains(all.EnumerateArray(), setting => setting.GetProperty("Value").GetString() == value);
            // Single also asserts that exactly one setting has this refGuid.
            Assert.Equal(value, byRefGuid.EnumerateArray().Single().GetProperty("Value").GetString());
        }

        [Fact]
        public async Task AWriteNamingAnUnknownSourceIsRefused()
        {
            var client = await ClientAsync();
            var save = new HttpRequestMessage(HttpMethod.Post, "apis/v4/ellano/platform/sources/save") { Content = JsonContent.Create(new { SourceName = "Kiosk" }) };
            // The body itself is a valid source, so the refusal can only come from the header
            // naming a source never saved.
            save.Headers.Add("SourceName", "Nowhere");

            var response = await Json(await client.SendAsync(save));

            Assert.Equal("Source not found", response.GetProperty("message").GetString());
        }
    }
}
