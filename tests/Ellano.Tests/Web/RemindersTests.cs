using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Reminders through the generic route, after the managers' data APIs are refreshed.
    /// </summary>
    [Collection("Program")]
    public class RemindersTests
    {
        private readonly ProgramFixture _program;

        public RemindersTests(ProgramFixture program) => _program = program;

        private static async Task<JsonElement> Json(HttpResponseMessage response)
            => JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

        private static async Task<JsonElement> Refresh(HttpClient client, string type)
            => await Json(await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString(type + ", Ellano.Web.Server"), null));

        [Fact]
        public async Task TheReminderManagerIsRefreshedAndGivesTheUnreadCounts()
        {
            var client = await _program.LoginAsAdminAsync();

            var refresh = await Refresh(client, "Ellano.Platform.Reminders.Managers.ReminderManager");
            var counts = await Json(await client.GetAsync("apis/v4/ellano/reminders/platform/getunreadreminderscount"));

            Assert.Equal(0, refresh.GetProperty("status").GetInt32());
            Assert.Equal(0, counts.GetProperty("status").GetInt32());
            Assert.Contains("NotificationCount", counts.GetProperty("result").GetString());
        }

        [Fact]
        public async Task AnUnknownManagerIsNotFound()
        {
            var client = await _program.LoginAsAdminAsync();

            var refresh = await Refresh(client, "Ellano.Platform.Reminders.Managers.NoSuchManager");

            Assert.Equal(2, refresh.GetProperty("status").GetInt32());
        }
    }
}
