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

        /// <summary>The tasks' doc type (seeded in every tenant) and the tenant's id.</summary>
        internal static (long DocType, long Tenant) TasksDocType(NpgsqlConnection connection)
        {
            using var common = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, ProgramFixture.CommonDb));
            common.Open();
            var tenant = Convert.ToInt64(new NpgsqlCommand("select tenantid from ellanocommon_tenants order by tenantid limit 1", common).ExecuteScalar());
            using var doctype = new NpgsqlCommand("select doctypeid from ellanoforms_doctypes where doctypetablename = 'ellanocommunications_tasks'", connection);
            return (Convert.ToInt64(doctype.ExecuteScalar()), tenant);
        }

        [Fact]
        public async Task ASavedRecordsAuditIsProcessedIntoItsCreatedEvent()
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, TenantDb()));
            connection.Open();
            TasksDocType(connection);
            var client = await RefreshedAsync(_program, "Ellano.Platform.Communications.Managers.TaskManager");

            var task = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Event " + Guid.NewGuid().ToString("N")[..6], StartDate = DateTime.Today });

            using var logged = new NpgsqlCommand("select e.eventname from ellanoautomation_activeeventlogs l join ellanoautomation_events e on e.eventid = l.eventid where l.refguid = @g", connection);
            logged.Parameters.AddWithValue("g", task.GetProperty("VersionGuid").GetString());
            // The commit processes the audits without awaiting them (050 StartupBase.InvokeAudits).
            object name = null;
            for (var i = 0; i < 200 && (name = logged.ExecuteScalar()) == null; i++) await Task.Delay(100);
            Assert.Equal("ellanocommunications_tasks_created", name as string);
        }

        [Fact]
        public async Task AnUpdatedTasksChangedPropertyIsLoggedAsItsUpdatedEventWithTheOldAndNewValues()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, TenantDb()));
            connection.Open();
            var (doctype, tenant) = TasksDocType(connection);
            using (var property = new NpgsqlCommand("insert into ellanoforms_docproperties (doctypeid, docpropertyname, tenantid) select @d, 'subject', @t " +
                "where not exists (select 1 from ellanoforms_docproperties where doctypeid = @d and docpropertyname = 'subject')", connection))
            {
                property.Parameters.AddWithValue("d", doctype);
                property.Parameters.AddWithValue("t", tenant);
                property.ExecuteNonQuery();
            }
            var client = await RefreshedAsync(_program, "Ellano.Platform.Communications.Managers.TaskManager");
            var task = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Old " + code, StartDate = DateTime.Today });

            await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, TaskId = task.GetProperty("TaskId").GetInt64(), Subject = "New " + code, StartDate = DateTime.Today });

            using var logged = new NpgsqlCommand("select e.eventname || ' ' || l.oldvalue from ellanoautomation_activeeventlogs l join ellanoautomation_events e on e.eventid = l.eventid where l.newvalue = @n", connection);
            logged.Parameters.AddWithValue("n", "New " + code);
            object name = null;
            for (var i = 0; i < 200 && (name = logged.ExecuteScalar()) == null; i++) await Task.Delay(100);
            Assert.Equal("ellanocommunications_tasks_subject_updated Old " + code, name as string);
        }

        /// <summary>
        /// A rule on the tasks' created event whose condition (its SQL where) holds for subject "Fire {code}",
        /// with one action of the given columns (as 016 RuleManager reads them); gives the rule action's id.
        /// </summary>
        internal static long RuleOnCreatedTasks(NpgsqlConnection connection, string code, string action, string assembly, Dictionary<string, object> columns)
        {
            var (doctype, tenant) = TasksDocType(connection);
            columns = new Dictionary<string, object>(columns);
            foreach (var key in new[] { "users", "secondaryusers" }) columns.TryAdd(key, "");
            using var rule = new NpgsqlCommand("insert into ellanoautomation_events (eventname, systemname, eventtypeid, doctypeid, statusid) select @e, @e, 6, @d, 1 " +
                "where not exists (select 1 from ellanoautomation_events where systemname = @e); " +
                "with p as (insert into ellanoautomation_ruleproviders (ruleprovidername, doctypeid, statusid, tenantid) values (@n, @d, 1, @t) returning ruleproviderid), " +
                "r as (insert into ellanoautomation_rules (rulename, sqlwhere, ruletypeid, ruleproviderid, statusid, tenantid) select @n, @w, 1, ruleproviderid, 1, @t from p returning ruleid), " +
                "a as (insert into ellanoautomation_actions (actionname, assemblyname, statusid) values (@an, @aa, 1) returning actionid), " +
                $"ra as (insert into ellanoautomation_ruleactions (ruleid, actionid, ruleactionname, statusid, executestatusid, tenantid, {string.Join(", ", columns.Keys)}) " +
                $"select ruleid, actionid, @n, 1, 2, @t, {string.Join(", ", columns.Keys.Select(k => "@c_" + k))} from r, a returning ruleid, ruleactionid), " +
                "re as (insert into ellanoautomation_ruleevents (ruleid, eventid) select ruleid, (select eventid from ellanoautomation_events where systemname = @e) from ra) " +
                "select ruleactionid from ra", connection);
            rule.Parameters.AddWithValue("e", "ellanocommunications_tasks_created");
            rule.Parameters.AddWithValue("n", "Rule " + code);
            rule.Parameters.AddWithValue("w", $"subject = 'Fire {code}'");
            rule.Parameters.AddWithValue("an", action);
            rule.Parameters.AddWithValue("aa", assembly);
            rule.Parameters.AddWithValue("d", doctype);
            rule.Parameters.AddWithValue("t", tenant);
            foreach (var column in columns) rule.Parameters.AddWithValue("c_" + column.Key, column.Value);
            return Convert.ToInt64(rule.ExecuteScalar());
        }

        [Fact]
        public async Task ARuleOnCreatedTasksRemindsTheCreatorOfATaskItsConditionHolds()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, TenantDb()));
            connection.Open();
            // A Send Notification action to the task's creator.
            RuleOnCreatedTasks(connection, code, "Send Notification", "Ellano.Platform.Automation.Providers.AutomationProviders.NotificationAutomationProvider",
                new() { ["users"] = "createdby", ["bstring1"] = $"Rule {code} {{{{subject}}}}", ["bstring2"] = "A task" });
            var client = await RefreshedAsync(_program, "Ellano.Platform.Communications.Managers.TaskManager");
            await RefreshedAsync(_program, "Ellano.Platform.Reminders.Managers.ReminderManager");

            var held = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Hold " + code, StartDate = DateTime.Today });
            var fired = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Fire " + code, StartDate = DateTime.Today });

            // Rules run when the commit has processed both tasks' audits into completed event logs.
            using var done = new NpgsqlCommand("select count(*) from ellanoautomation_activeeventlogs where refguid in (@h, @f) and eventlogstatusid = 3", connection);
            done.Parameters.AddWithValue("h", held.GetProperty("VersionGuid").GetString());
            done.Parameters.AddWithValue("f", fired.GetProperty("VersionGuid").GetString());
            for (var i = 0; i < 200 && Convert.ToInt64(done.ExecuteScalar()) < 2; i++) await Task.Delay(100);
            var list = JsonDocument.Parse(await client.GetStringAsync("apis/v4/ellano/reminders/platform/getuserreminders/pageindex/0")).RootElement;
            var subjects = JsonDocument.Parse(list.GetProperty("result").GetString()).RootElement.EnumerateArray()
                .Select(r => r.GetProperty("Subject").GetString()).Where(s => s?.StartsWith("Rule " + code) == true);
            Assert.Equal(new[] { $"Rule {code} Fire {code}" }, subjects);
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
