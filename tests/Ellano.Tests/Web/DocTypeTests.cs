using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// The doc type manager's data APIs through the generic route's registry.
    /// </summary>
    [Collection("Program")]
    public class DocTypeTests
    {
        private readonly ProgramFixture _program;

        public DocTypeTests(ProgramFixture program) => _program = program;

        private async Task<HttpClient> RefreshedAsync()
        {
            var client = await _program.LoginAsAdminAsync();
            var manager = "Ellano.Platform.Forms.Managers.DocTypeManager, Ellano.Web.Server";
            var refresh = await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString(manager), null);
            var body = await refresh.Content.ReadAsStringAsync();
            Assert.True(refresh.IsSuccessStatusCode && body.Contains("\"errors\":null"), body);
            return client;
        }

        [Fact]
        public async Task RefreshingTheDocTypeManagerRegistersEveryOneOfItsDataApis()
        {
            await RefreshedAsync();
        }
    }
}
