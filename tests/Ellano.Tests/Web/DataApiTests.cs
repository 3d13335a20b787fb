using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// The generic route apis/v4/{package}/{app}/{module}/{method} and the per-tenant DataApi
    /// registry behind it (050 ApiControllerAsync → 027 DataApiManager).
    /// </summary>
    [Collection("Program")]
    public class DataApiTests
    {
        private const string Comments = "apis/v4/ellano/platform/communications/";
        private readonly ProgramFixture _program;

        public DataApiTests(ProgramFixture program) => _program = program;

        /// <summary>Logs in as the admin and fills the registry from the named managers.</summary>
        internal static async Task<HttpClient> RefreshedAsync(ProgramFixture program, params string[] managers)
        {
            var client = await program.LoginAsAdminAsync();
            foreach (var name in managers)
            {
                var manager = Uri.EscapeDataString(name + ", Ellano.Web.Server");
                var response = await client.PostAsync("DataApi/RefreshDataApis/" + manager, null);
                var body = await response.Content.ReadAsStringAsync();
                Assert.True(response.IsSuccessStatusCode, body);
                using var json = JsonDocument.Parse(body);
                Assert.True(0 == json.RootElement.GetProperty("status").GetInt32(), body);
            }
            return client;
        }

        /// <summary>Reads a response: its status and its result (a JSON text) as a document.</summary>
        internal static async Task<(int Status, JsonElement Result, string Body)> ReadAsync(HttpResponseMessage response)
        {
            var body = await response.Content.ReadAsStringAsync();
            using var json = JsonDocument.Parse(body);
            var result = json.RootElement.GetProperty("result");
            var parsed = result.ValueKind == JsonValueKind.String && result.GetString() != "" ? JsonDocument.Parse(result.GetString()).RootElement.Clone() : result.Clone();
            return (json.RootElement.GetProperty("status").GetInt32(), parsed, body);
        }

        [Fact]
        public async Task TheRefreshFillsTheRegistryAndAnUnknownMethodIsNotFound()
        {
            var client = await RefreshedAsync(_program, "Ellano.Platform.Comments.Managers.CommentManager");

            var response = await client.GetAsync(Comments + "nosuchmethod");

            Assert.Contains("DataApi Not Found", await response.Content.ReadAsStringAsync());
        }
    
        [Fact]
        public async Task ADeleteOfASystemGeneratedDataApiIsRefused()
        {
            var client = await RefreshedAsync(_program, "Ellano.Platform.DataSources.Managers.DataApiManager");
            const string DataApis = "apis/v4/ellano/platform/dataapis/";
            var (_, list, _) = await ReadAsync(await client.GetAsync(DataApis + "get"));
            var id = list.EnumerateArray().First().GetProperty("DataApiId").GetInt64();

            var (status, _, body) = await ReadAsync(await client.DeleteAsync(DataApis + "delete/id/" + id));

            Assert.True(2 == status, body);
            Assert.Contains("System generated DataApi", body);
            (status, var kept, body) = await ReadAsync(await client.GetAsync(DataApis + "get/" + id));
            Assert.True(0 == status && kept.GetProperty("DataApiId").GetInt64() == id, body);
        }
    
        [Fact]
        public async Task AHandSavedDataApiWithOneParameterAnswersUntilItIsDeleted()
        {
            var client = await RefreshedAsync(_program, "Ellano.Platform.Comments.Managers.CommentManager", "Ellano.Platform.DataSources.Managers.DataApiManager");
            var method = "mine" + Guid.NewGuid().ToString("N")[..6];
            var provider = ProgramFixture.Sql(PlatformUtilityTests.TenantDb(), "select methodproviderid from ellanodatasources_methodproviders where uniqueid = 'ellano_communications_getmycommentsbyguid'");
            var (status, saved, body) = await ReadAsync(await client.PostAsJsonAsync("apis/v4/ellano/platform/dataapis/savedataapi", new
            {
                UniqueId = method, ApiName = method, PackageName = "ellano", AppName = "platform", ModuleName = "communications", MethodName = method,
                ParamName1 = "refGuid", MethodProviderId = provider, RequestTypeId = 2, ExecutionTypeId = 1, ApiTypeId = 1
            }));
            Assert.True(0 == status, body);

            (status, _, body) = await ReadAsync(await client.GetAsync(Comments + method + "/refGuid/" + Guid.NewGuid()));
            Assert.True(0 == status, body);
            await client.DeleteAsync("apis/v4/ellano/platform/dataapis/delete/id/" + saved.GetProperty("DataApiId").GetInt64());

            Assert.Contains("DataApi Not Found", await (await client.GetAsync(Comments + method + "/refGuid/" + Guid.NewGuid())).Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task AWriteWithRequestCode1IsQueuedNotRun()
        {
            var client = await RefreshedAsync(_program, "Ellano.Platform.Comments.Managers.CommentManager", "Ellano.Platform.DataSources.Managers.DataApiManager");
            const string Count = "apis/v4/ellano/platform/dataapis/getapiqueuecountbystatus/1";
            var before = (await ReadAsync(await client.GetAsync(Count))).Body;
            var refGuid = Guid.NewGuid().ToString();

            var queue = new HttpRequestMessage(HttpMethod.Post, Comments + "savecomment") { Content = JsonContent.Create(new { RefGuId = refGuid, CommentBody = "later" }) };
            queue.Headers.Add("RequestCode", "1");
            var (status, _, body) = await ReadAsync(await client.SendAsync(queue));

            Assert.True(0 == status, body);
            var (_, read, _) = await ReadAsync(await client.GetAsync(Comments + "getmycommentsbyguid/refGuid/" + refGuid));
            Assert.Empty(read.EnumerateArray());
            using var counts = JsonDocument.Parse(before);
            var (_, _, after) = await ReadAsync(await client.GetAsync(Count));
            using var countsAfter = JsonDocument.Parse(after);
            Assert.Equal(counts.RootElement.GetProperty("totalRecords").GetInt64() + 1, countsAfter.RootElement.GetProperty("totalRecords").GetInt64());
        }
    }
}
