using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Form records' followers and tags (030 FollowerManager, TagManager) through the generic route.
    /// </summary>
    [Collection("Program")]
    public class FormTests
    {
        private const string Api = "apis/v4/ellano/platform/";
        private readonly ProgramFixture _program;

        public FormTests(ProgramFixture program) => _program = program;

        private static async Task<JsonElement> Json(HttpResponseMessage response)
            => JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

        private async Task<HttpClient> RefreshedAsync(string manager)
        {
            var client = await _program.LoginAsAdminAsync();
            var refresh = await Json(await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString(manager + ", Ellano.Web.Server"), null));
            Assert.True(0 == refresh.GetProperty("status").GetInt32(), refresh.ToString());
            return client;
        }

        [Fact]
        public async Task AFollowerOfARecordIsFoundByTheRecord()
        {
            var client = await RefreshedAsync("Ellano.Platform.Forms.Managers.FollowerManager");

            var saved = await Json(await client.PostAsJsonAsync(Api + "followers/savefollower", new { ContactIds = "1", FollowId = 4242, RefGuid = "j4-record" }));
            var found = await Json(await client.GetAsync(Api + "followers/getfollowerbyfollowid/userid/1/followid/4242"));

            Assert.True(0 == saved.GetProperty("status").GetInt32(), saved.ToString());
            Assert.Contains("\"FollowId\":4242", found.GetProperty("result").GetString());
        }
    }
}
