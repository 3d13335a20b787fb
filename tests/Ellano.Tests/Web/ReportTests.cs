using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// 036 ReportController and the generic route's registry (027 RefreshDataApis) for the layout managers.
    /// </summary>
    [Collection("Program")]
    public class ReportTests
    {
        private readonly ProgramFixture _program;

        public ReportTests(ProgramFixture program) => _program = program;

        private static async Task<JsonElement> JsonAsync(HttpResponseMessage response) =>
            JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

        [Fact]
        public async Task TheAdminGetsTheReportsList()
        {
            var client = await _program.LoginAsAdminAsync();

            var json = await JsonAsync(await client.GetAsync("apis/ellano/platform/analytics/getallreports"));

            Assert.Equal(0, json.GetProperty("status").GetInt32());
            Assert.Equal(JsonValueKind.Array, json.GetProperty("result").ValueKind);
        }

        [Fact]
        public async Task AnAnonymousCallerIsRefusedTheReportsList()
        {
            var json = await JsonAsync(await _program.Anonymous().GetAsync("apis/ellano/platform/analytics/getallreports"));

            Assert.Equal("401", json.GetProperty("code").GetString());
            Assert.Equal(JsonValueKind.Null, json.GetProperty("result").ValueKind);
        }

        [Fact]
        public async Task RefreshingAManagerRegistersItsMethodsOnTheGenericRoute()
        {
            var client = await _program.LoginAsAdminAsync();

            var refresh = await JsonAsync(await client.PostAsync("DataApi/RefreshDataApis/"
                + Uri.EscapeDataString("Ellano.Platform.Themes.Managers.ThemeManager, Ellano.Web.Server"), null));
            var theme = await JsonAsync(await client.GetAsync("apis/v4/ellano/platform/themes/gettheme"));

            Assert.Equal(0, refresh.GetProperty("status").GetInt32());
            Assert.Equal(0, theme.GetProperty("status").GetInt32());
        }
    }
}
