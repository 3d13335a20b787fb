/*
 * Checks the generic apis/v4 route and the per-tenant DataApi registry behind it. Each test
 * refreshes named managers through the fixture so their methods are registered, then calls them
 * over HTTP. Unknown methods and managers, refused deletes of system DataApis, and DataApis saved
 * and then deleted by hand are covered. The last two tests send a write with the RequestCode
 * header 1. They check that the write is counted in the API queue instead of being run, and read
 * the queued item from MongoDB to see which headers it kept.
 */
using System.Net.Http.Json;
using MongoDB.Bson;
using MongoDB.Driver;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// The generic route apis/v4/{package}/{app}/{module}/{method} and the per-tenant DataApi
    /// registry behind it (ApiControllerAsync → DataApiManager).
    /// </summary>
    [Collection("Program")]
    public class DataApiTests
    {
        private const string Comments = "ellano/platform/communications/";
        private readonly ProgramFixture _program;

        public DataApiTests(ProgramFixture program) => _program = program;

        /// <summary>A refreshed manager's method answers; an unknown method or manager is not found.</summary>
        [Fact]
        public async Task TheRefreshFillsTheRegistryAndAnUnknownMethodIsNotFound()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Comments.Managers.CommentManager");

            // A new GUID has no comments, so an empty array shows that the refreshed method
            // answered.
            var comments = await GetAsync(client, Comments + "getmycommentsbyguid/refGuid/" + Guid.NewGuid());
            // The raw client is used here because the answer is expected to be an error, which is
            // read from the body.
            var response = await client.GetAsync("apis/v4/" + Comments + "nosuchmethod");
            // The manager is named by an assembly-qualified type name that does not exist, and
            // status 2 marks the failure.
            var unknown = await Json(await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString("Ellano.Platform.Reminders.Managers.NoSuchManager, Ellano.Web.Server"), null));

            Assert.Empty(comments.EnumerateArray());
            Assert.Contains("DataApi Not Found", await response.Content.ReadAsStringAsync());
            Assert.Equal(2, unknown.GetProperty("status").GetInt32());
        }

        [Fact]
        public async Task ADeleteOfASystemGeneratedDataApiIsRefused()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.DataSources.Managers.DataApiManager");
            const string DataApis = "ellano/platform/dataapis/";
            // The first DataApi listed is taken as system generated, and the refusal below depends
            // on that.
            var id = (await GetAsync(client, DataApis + "get")).EnumerateArray().First().GetProperty("DataApiId").GetInt64();

            var refused = await Json(await client.DeleteAsync("apis/v4/" + DataApis + "delete/id/" + id));

            Assert.True(2 == refused.GetProperty("status").GetInt32(), refused.ToString());
            Assert.Contains("System generated DataApi", refused.ToString());
            // The DataApi can still be read by its id after the refused delete.
            Assert.Equal(id, (await GetAsync(client, DataApis + "get/" + id)).GetProperty("DataApiId").GetInt64());
        }

        [Fact]
        public async Task AHandSavedDataApiWithOneParameterAnswersUntilItIsDeleted()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Comments.Managers.CommentManager", "Ellano.Platform.DataSources.Managers.DataApiManager");
            var method = "mine" + Guid.NewGuid().ToString("N")[..6];
            // Reuses the method provider behind getmycommentsbyguid so that the new DataApi has
            // something to run.
            var provider = TenantSql("select methodproviderid from ellanodatasources_methodproviders where uniqueid = 'ellano_communications_getmycommentsbyguid'");
            // Registers a new method name under the communications module, with one parameter
            // named refGuid and the provider above.
            var saved = await PostAsync(client, "ellano/platform/dataapis/savedataapi", new
            {
                UniqueId = method, ApiName = method, PackageName = "ellano", AppName = "platform", ModuleName = "communications", MethodName = method,
                ParamName1 = "refGuid", MethodProviderId = provider, RequestTypeId = 2, ExecutionTypeId = 1, ApiTypeId = 1
            });

            // Calls the new method while it is registered.
            await GetAsync(client, Comments + method + "/refGuid/" + Guid.NewGuid());
            await client.DeleteAsync("apis/v4/ellano/platform/dataapis/delete/id/" + saved.GetProperty("DataApiId").GetInt64());

            // Once its DataApi is deleted, the same path is no longer found.
            Assert.Contains("DataApi Not Found", await client.GetStringAsync("apis/v4/" + Comments + method + "/refGuid/" + Guid.NewGuid()));
        }

        [Fact]
        public async Task AWriteWithRequestCode1IsQueuedNotRun()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Comments.Managers.CommentManager", "Ellano.Platform.DataSources.Managers.DataApiManager");
            // Counts the queue items that have status 1.
            const string Count = "apis/v4/ellano/platform/dataapis/getapiqueuecountbystatus/1";
            var before = (await Json(await client.GetAsync(Count))).GetProperty("totalRecords").GetInt64();
            var refGuid = Guid.NewGuid().ToString();

            var queue = new HttpRequestMessage(HttpMethod.Post, "apis/v4/" + Comments + "savecomment") { Content = JsonContent.Create(new { RefGuId = refGuid, CommentBody = "later" }) };
            // RequestCode 1 asks for the write to be queued rather than run.
            queue.Headers.Add("RequestCode", "1");
            Result(await Json(await client.SendAsync(queue)));

            // No comment exists for the GUID, so the save was not run.
            Assert.Empty((await GetAsync(client, Comments + "getmycommentsbyguid/refGuid/" + refGuid)).EnumerateArray());
            Assert.Equal(before + 1, (await Json(await client.GetAsync(Count))).GetProperty("totalRecords").GetInt64());
        }

        [Fact]
        public async Task AQueuedWriteIsStoredWithoutTheCallersSession()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Comments.Managers.CommentManager", "Ellano.Platform.DataSources.Managers.DataApiManager");
            var refGuid = Guid.NewGuid().ToString();

            var queue = new HttpRequestMessage(HttpMethod.Post, "apis/v4/" + Comments + "savecomment") { Content = JsonContent.Create(new { RefGuId = refGuid, CommentBody = "later" }) };
            queue.Headers.Add("RequestCode", "1");
            Result(await Json(await client.SendAsync(queue)));

            // Reads the tenant's queue collection in MongoDB and picks the single item whose
            // stored request holds this run's GUID.
            var stored = new MongoClient(Mongo).GetDatabase(TenantDb()).GetCollection<BsonDocument>("ellanointegrations_apiqueueitems")
                .Find(Builders<BsonDocument>.Filter.Empty).ToList().Single(d => d["RequestObject"].AsString.Contains(refGuid));
            Assert.Contains("RequestCode", stored["Headers"].AsString);
            // The client's bearer token must not appear in the stored headers, while the
            // RequestCode header is kept.
            Assert.DoesNotContain(client.DefaultRequestHeaders.Authorization.Parameter, stored["Headers"].AsString);
        }
    }
}
