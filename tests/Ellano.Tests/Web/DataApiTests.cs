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

        private async Task<HttpClient> RefreshedAsync()
        {
            var client = await _program.LoginAsAdminAsync();
            var manager = Uri.EscapeDataString("Ellano.Platform.Comments.Managers.CommentManager, Ellano.Web.Server");
            var response = await client.PostAsync("DataApi/RefreshDataApis/" + manager, null);
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, body);
            using var json = JsonDocument.Parse(body);
            Assert.True(0 == json.RootElement.GetProperty("status").GetInt32(), body);
            return client;
        }

        [Fact]
        public async Task TheRefreshFillsTheRegistryAndAnUnknownMethodIsNotFound()
        {
            var client = await RefreshedAsync();

            var response = await client.GetAsync(Comments + "nosuchmethod");

            Assert.Contains("DataApi Not Found", await response.Content.ReadAsStringAsync());
        }
    }
}
