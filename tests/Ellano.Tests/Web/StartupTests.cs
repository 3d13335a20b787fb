/*
 * Checks what program startup wires up: the performance stats endpoint, the hub routes and the hub
 * contexts HubHelper returns, the client log endpoint that writes to MongoDB, and maintenance
 * mode. The maintenance test builds its own WebApplicationFactory with an in-memory configuration
 * override and calls the fixture's Restore in finally.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using MongoDB.Bson;
using MongoDB.Driver;
using Ellano.Platform.Communications.Core;
using Ellano.Web.Server;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using TelroNex.Chats.Hubs;
using Xunit;

namespace Ellano.Tests.Web
{
    [Collection("Program")]
    public class StartupTests
    {
        private readonly ProgramFixture _program;

        public StartupTests(ProgramFixture program) => _program = program;

        [Fact]
        public async Task AppPerformanceStatsAnswer()
        {
            var response = await _program.Anonymous().GetAsync("AppPerformance/stats");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            using var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
            // Only the presence of a users property is checked, not its value.
            Assert.True(json.RootElement.TryGetProperty("users", out _));
        }

        [Fact]
        public async Task HubsAreMappedAndTheirContextsRegistered()
        {
            // A successful negotiate shows that the chat hub is mapped at chathub.
            var response = await _program.Anonymous().PostAsync("chathub/negotiate?negotiateVersion=1", null);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.NotNull(HubHelper.Get<ChatHub>());
            Assert.NotNull(HubHelper.Get<Ellano.Platform.Communications.Hubs.NotificationHub>());
        }

        [Fact]
        public async Task PostedClientLogIsStoredInTheCommonLogDatabase()
        {
            var message = "client failed " + Guid.NewGuid();

            // Posts a log entry with tenant 3, severity 3 and source 7 from a client that has no
            // session.
            var response = await _program.Anonymous().PostAsJsonAsync("api/logs",
                new { tenantId = 3, timestamp = DateTime.UtcNow, severity = 3, message, refId = "page-7", source = 7 });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The stored message is prefixed with the refId and a colon, so the filter looks for
            // page-7: followed by the text; SingleOrDefault returns null when nothing matches and
            // throws when several entries do.
            var stored = new MongoClient(ProgramFixture.Mongo).GetDatabase(ProgramFixture.CommonNsDb)
                .GetCollection<BsonDocument>("ellanologs_apps").Find(Builders<BsonDocument>.Filter.Eq("message", "page-7: " + message)).SingleOrDefault();
            Assert.NotNull(stored);
            // The numeric severity and source are expected back as the names Error and UI, with
            // tenantid stored as a 64-bit value.
            Assert.Equal((3L, "Error", "UI"), (stored["tenantid"].AsInt64, stored["LogSeverity"].AsString, stored["LogSource"].AsString));
        }

        [Fact]
        public async Task MaintenanceModeServesOnlyItsPage()
        {
            // A separate host built from Program with AppSettings:IsInMaintenance set to true,
            // disposed at the end of the test.
            using var maintenance = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder.ConfigureAppConfiguration((_, config) =>
                config.AddInMemoryCollection(new Dictionary<string, string> { ["AppSettings:IsInMaintenance"] = "true" })));
            try
            {
                var client = maintenance.CreateClient();

                Assert.Contains("maintenance", await client.GetStringAsync("/"), StringComparison.OrdinalIgnoreCase);
                // In maintenance mode an ordinary route such as AppPerformance answers 404.
                Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("AppPerformance")).StatusCode);
            }
            finally
            {
                // Calls the fixture's Restore whether or not the assertions pass.
                _program.Restore();
            }
        }
    }
}
