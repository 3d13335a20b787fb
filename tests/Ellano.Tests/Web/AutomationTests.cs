using System.Text.Json;
using MongoDB.Bson;
using MongoDB.Driver;
using Xunit;
using Npgsql;
using static Ellano.Tests.Web.PlatformUtilityTests;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Audits through the real program: a save through the generic route pools its audit
    /// (048 Repository), and at the commit 016 AuditManager stores it in the tenant's document store;
    /// workflow progress (033 AutomationProgressManager) on the generic route.
    /// </summary>
    [Collection("Program")]
    public class AutomationTests
    {
        private readonly ProgramFixture _program;

        public AutomationTests(ProgramFixture program) => _program = program;

        [Fact]
        public async Task AnUpdatedRecordsAuditHoldsItsOldAndNewValues()
        {
            var client = await RefreshedAsync(_program, "Ellano.Platform.Communications.Managers.TaskManager");
            TasksApp();
            var code = "A" + Guid.NewGuid().ToString("N")[..6];
            var task = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Old " + code, StartDate = DateTime.Today });

            await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, TaskId = task.GetProperty("TaskId").GetInt64(), Subject = "New " + code, StartDate = DateTime.Today });

            var audits = new MongoClient(ProgramFixture.Mongo).GetDatabase(TenantDb()).GetCollection<BsonDocument>("ellanoautomation_audits");
            var filter = Builders<BsonDocument>.Filter.Eq("TableName", "ellanocommunications_tasks") & Builders<BsonDocument>.Filter.Regex("NewEntity", new BsonRegularExpression("New " + code));
            // The commit stores the audits without awaiting them (050 StartupBase.OnTransactionCommited).
            for (var i = 0; i < 50 && await audits.CountDocumentsAsync(filter) == 0; i++) await Task.Delay(100);
            var audit = (await audits.Find(filter).ToListAsync()).Single();
            Assert.Contains("Old " + code, audit["OldEntity"].AsString);
        }

        [Fact]
        public async Task AWorkflowsProgressCountsTheToDosWhoseQueryFindsRows()
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, TenantDb()));
            connection.Open();
            using var command = new NpgsqlCommand("with w as (insert into ellanoautomationutilities_workflows default values returning workflowid) " +
                "insert into ellanoautomationutilities_progesstodos (workflowid, name, query, \"index\") select workflowid, n, q, i from w, " +
                "(values ('done', 'select 1', 1), ('pending', 'select 1 where false', 2)) t(n, q, i) returning workflowid", connection);
            var workflowId = Convert.ToInt64(command.ExecuteScalar());
            var client = await RefreshedAsync(_program, "Ellano.Platform.AutomationUtilities.Managers.AutomationProgressManager");

            var response = JsonDocument.Parse(await client.GetStringAsync($"apis/v4/ellano/platform/automationutilities/getworkflowtodosdetails/workflowid/{workflowId}")).RootElement;

            Assert.True(response.GetProperty("status").GetInt32() == 0, response.ToString());
            var progress = JsonDocument.Parse(response.GetProperty("result").GetString()).RootElement;
            Assert.Equal(50m, progress.GetProperty("percentage").GetDecimal());
            Assert.Equal("done", progress.GetProperty("completedTodos")[0].GetProperty("Name").GetString());
        }

        [Fact]
        public async Task AUsersActivityLogListsTheEventsLoggedForHimBetweenTheDates()
        {
            var eventName = "Checked " + Guid.NewGuid().ToString("N")[..6];
            using (var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, TenantDb())))
            {
                connection.Open();
                using var command = new NpgsqlCommand("with e as (insert into ellanoautomation_events (eventname, systemname) values (@n, @n) returning eventid) " +
                    "insert into ellanoautomation_eventlogs (userid, eventid, oldvalue, newvalue, createddate) select 1, eventid, 'open', 'closed', now() from e", connection);
                command.Parameters.AddWithValue("n", eventName);
                command.ExecuteNonQuery();
            }
            var client = await RefreshedAsync(_program, "Ellano.Platform.Automation.Managers.RuleManager");
            var today = DateTime.Now.ToString("yyyy-MM-dd");
            async Task<JsonElement> Activity(long userId) => JsonDocument.Parse(await client.GetStringAsync(
                $"apis/v4/ellano/notificationrule/platform/downloadactivityloginjson/userid/{userId}/fromdate/{today}/todate/{today}")).RootElement;

            var admin = await Activity(1);
            var nobody = await Activity(987654);

            Assert.True(admin.GetProperty("status").GetInt32() == 0, admin.ToString());
            Assert.Contains(eventName, admin.GetProperty("result").GetString());
            Assert.Equal("402", nobody.GetProperty("code").GetString());
        }
    }
}
