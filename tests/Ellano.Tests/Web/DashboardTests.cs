using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// 024 Themes through the generic route: themes, favorites, dashboards, portlets and widgets.
    /// </summary>
    [Collection("Program")]
    public class DashboardTests
    {
        private const string Themes = "apis/v4/ellano/platform/themes/";
        private readonly ProgramFixture _program;

        public DashboardTests(ProgramFixture program) => _program = program;

        private static async Task<JsonElement> JsonAsync(HttpResponseMessage response) =>
            JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

        private static async Task RefreshAsync(HttpClient client, string manager)
        {
            var json = await JsonAsync(await client.PostAsync("DataApi/RefreshDataApis/"
                + Uri.EscapeDataString("Ellano.Platform.Themes.Managers." + manager + ", Ellano.Web.Server"), null));
            Assert.True(json.GetProperty("status").GetInt32() == 0, json.ToString());
        }

        [Fact]
        public async Task AFavoriteIsReadByItsTypeAndRefIdFromTheRoute()
        {
            var client = await _program.LoginAsAdminAsync();
            await RefreshAsync(client, "FavoriteManager");

            var json = await JsonAsync(await client.GetAsync(Themes + "getfavoritebytypeidandrefid/typeid/1/refid/5"));

            Assert.True(json.GetProperty("status").GetInt32() == 0, json.ToString());
        }
    }
}
