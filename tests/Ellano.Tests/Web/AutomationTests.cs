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
    /// (048 Repository), and at the commit 016 AuditManager stores it in the tenant's document store.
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
        /// <summary>The tasks app the tenant script seeds.</summary>
        internal static long TasksApp() => Convert.ToInt64(ProgramFixture.Sql(TenantDb(),
            "select installedappid from ellano_installedapps where uniqueid = @u", "Galmelio_Extension_Communication_Tasks_App_Tasks"));

        internal static (long DocType, long Tenant) TasksDocType(NpgsqlConnection connection)
        {
            using var common = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, ProgramFixture.CommonDb));
            common.Open();
            var tenant = Convert.ToInt64(new NpgsqlCommand("select tenantid from ellanocommon_tenants order by tenantid limit 1", common).ExecuteScalar());
            using var doctype = new NpgsqlCommand("select doctypeid from ellanoforms_doctypes where doctypetablename = 'ellanocommunications_tasks'", connection);
            return (Convert.ToInt64(doctype.ExecuteScalar()), tenant);
        }

        /// <summary>
        /// Its completed event log, archived, in the record's timeline (gettimelinelogs); the
        /// commit processes the audits without awaiting them (050 StartupBase.InvokeAudits).
        /// </summary>
        [Fact]
        public async Task ASavedRecordsAuditIsProcessedIntoItsCreatedEventShownInItsTimeline()
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, TenantDb()));
            connection.Open();
            TasksDocType(connection);
            var client = await RefreshedAsync(_program, "Ellano.Platform.Communications.Managers.TaskManager");
            await RefreshedAsync(_program, "Ellano.Platform.Automation.Managers.RuleManager");
            var app = TasksApp();

            var task = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Event " + Guid.NewGuid().ToString("N")[..6], StartDate = DateTime.Today });

            var timeline = $"apis/v4/ellano/notificationrule/platform/gettimelinelogs/refid/{task.GetProperty("VersionGuid").GetString()}/installedappid/{app}/ispriority/false";
            JsonElement logs = default;
            for (var i = 0; i < 200 && (logs = JsonDocument.Parse(JsonDocument.Parse(await client.GetStringAsync(timeline)).RootElement.GetProperty("result").GetString()).RootElement).GetArrayLength() == 0; i++) await Task.Delay(100);
            var log = Assert.Single(logs.EnumerateArray());
            Assert.Equal("ellanocommunications_tasks_created", ProgramFixture.Sql(TenantDb(), "select eventname from ellanoautomation_events where eventid = " + log.GetProperty("EventId").GetInt64()));
            Assert.Equal(3, log.GetProperty("EventLogStatusId").GetInt32());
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

            using var logged = new NpgsqlCommand("select e.eventname || ' ' || l.oldvalue from ellanoautomation_eventlogs l join ellanoautomation_events e on e.eventid = l.eventid where l.newvalue = @n", connection);
            logged.Parameters.AddWithValue("n", "New " + code);
            object name = null;
            for (var i = 0; i < 200 && (name = logged.ExecuteScalar()) == null; i++) await Task.Delay(100);
            Assert.Equal("ellanocommunications_tasks_subject_updated Old " + code, name as string);
        }

        /// <summary>The automation actions, as the program writes them from its action providers (RefreshNotificationProviders).</summary>
        internal static async Task RefreshActionsAsync(ProgramFixture program)
        {
            var client = await RefreshedAsync(program, "Ellano.Platform.Automation.Managers.RuleManager");
            var refreshed = await PostAsync(client, "ellano/notificationrule/platform/RefreshNotificationProviders", new { }, succeeds: false);
            Assert.True(refreshed.GetProperty("status").GetInt32() == 0, refreshed.ToString());
        }

        /// <summary>
        /// A rule on the tasks' created event whose condition (its SQL where) holds for subject "Fire {code}",
        /// with one action of the given columns (as 016 RuleManager reads them) on the action of the given
        /// provider class (RefreshActionsAsync writes it); gives the rule action's id.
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
                "a as (select actionid from ellanoautomation_actions where actionname = @an and split_part(assemblyname, ',', 1) = @aa), " +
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

        /// <summary>
        /// A rule saved (saverule) on the tasks' created event, over a rule provider on the tasks'
        /// doc type, whose condition holds for subject "Fire {code}", with one approved Send
        /// Notification action to the task's creator (and the recipients given).
        /// </summary>
        private static async Task SaveRuleOnCreatedTasksAsync(HttpClient client, string code, object recipients = null)
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, TenantDb()));
            connection.Open();
            Assert.Equal(0, (await PostAsync(client, "ellano/notificationrule/platform/RefreshNotificationProviders", new { }, succeeds: false)).GetProperty("status").GetInt32());
            var actions = JsonDocument.Parse(await client.GetStringAsync("apis/v4/ellano/notificationrule/platform/getactions")).RootElement;
            var action = JsonDocument.Parse(actions.GetProperty("result").GetString()).RootElement.EnumerateArray().First(a => a.GetProperty("ActionName").GetString() == "Send Notification");
            var provider = await PostAsync(client, "ellano/notificationrule/platform/saveruleprovider", new { RuleProviderName = "Tasks " + code, DoctypeId = TasksDocType(connection).DocType, InstalledAppId = TasksApp() });
            await PostAsync(client, "ellano/notificationrule/platform/saverule", new
            {
                RuleName = "Rule " + code, RuleType = 1, StatusId = 1, StartDate = DateTime.Today, SqlWhere = $"subject = 'Fire {code}'",
                RuleProviderId = provider.GetProperty("RuleProviderId").GetInt64(),
                EventGroupData = new[] { new { RuleEventData = new[] { new { EventType = 6 } }, RuleActionData = new[] { new
                {
                    ActionId = action.GetProperty("ActionId").GetInt64(), RuleActionName = "Remind " + code, Users = "createdby", SecondaryUsers = "",
                    BString1 = $"Rule {code} {{{{subject}}}}", BString2 = "A task", AutoApproved = true, RecipientsData = recipients,
                } } } },
            });
        }

        [Fact]
        public async Task ASavedRuleOnCreatedTasksRemindsOnceForTheTaskItsConditionHoldsAndAuditsGoOn()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            var client = await RefreshedAsync(_program, "Ellano.Platform.Automation.Managers.RuleManager");
            await RefreshedAsync(_program, "Ellano.Platform.Communications.Managers.TaskManager");
            await RefreshedAsync(_program, "Ellano.Platform.Reminders.Managers.ReminderManager");
            await SaveRuleOnCreatedTasksAsync(client, code);

            await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Hold " + code, StartDate = DateTime.Today });
            var fired = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Fire " + code, StartDate = DateTime.Today });
            var after = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "After " + code, StartDate = DateTime.Today });

            // The audits of the fired task and of the one after it, processed into completed (archived) event logs.
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, TenantDb()));
            connection.Open();
            using var done = new NpgsqlCommand("select count(*) from ellanoautomation_eventlogs where refguid in (@f, @a)", connection);
            done.Parameters.AddWithValue("f", fired.GetProperty("VersionGuid").GetString());
            done.Parameters.AddWithValue("a", after.GetProperty("VersionGuid").GetString());
            for (var i = 0; i < 200 && Convert.ToInt64(done.ExecuteScalar()) < 2; i++) await Task.Delay(100);
            Assert.Equal(2L, done.ExecuteScalar());
            var list = JsonDocument.Parse(await client.GetStringAsync("apis/v4/ellano/reminders/platform/getuserreminders/pageindex/0")).RootElement;
            var subjects = JsonDocument.Parse(list.GetProperty("result").GetString()).RootElement.EnumerateArray()
                .Select(r => r.GetProperty("Subject").GetString()).Where(s => s?.StartsWith("Rule " + code) == true);
            Assert.Equal(new[] { $"Rule {code} Fire {code}" }, subjects);
        }

        [Fact]
        public async Task ARuleIsSavedWithItsActionsRecipients()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            var client = await RefreshedAsync(_program, "Ellano.Platform.Automation.Managers.RuleManager");

            await SaveRuleOnCreatedTasksAsync(client, code, new { UserRecipients = "|1|", RoleRecipients = "" });

            var action = ProgramFixture.Sql(TenantDb(), "select ruleactionid from ellanoautomation_ruleactions where ruleactionname = @u", "Remind " + code);
            var recipients = JsonDocument.Parse(await client.GetStringAsync("apis/v4/ellano/notificationrule/platform/getactionrecipient/RuleActionId/" + action)).RootElement;
            Assert.Equal("|1|", JsonDocument.Parse(recipients.GetProperty("result").GetString()).RootElement.GetProperty("UserRecipients").GetString());
        }

        /// <summary>The share of a workflow's open pre-tasks whose query finds rows (getoverallpercentage).</summary>
        [Fact]
        public async Task TheOverallPercentageCountsTheOpenPreTasksWhoseQueryFindsRows()
        {
            ProgramFixture.Sql(TenantDb(), "with w as (insert into ellanoautomationutilities_workflows default values returning workflowid) " +
                "insert into ellanoautomationutilities_progesstodos (workflowid, name, query, ispretask, iscompleted) select workflowid, n, q, 1, c from w, " +
                "(values ('done', 'select 1', false), ('pending', 'select 1 where false', false), ('closed', 'select 1 where false', true)) t(n, q, c)");
            var client = await RefreshedAsync(_program, "Ellano.Platform.AutomationUtilities.Managers.AutomationProgressManager");

            var response = JsonDocument.Parse(await client.GetStringAsync("apis/v4/ellano/platform/automationutilities/getoverallpercentage")).RootElement;

            Assert.True(response.GetProperty("status").GetInt32() == 0, response.ToString());
            Assert.Equal(50m, decimal.Parse(response.GetProperty("result").GetString()));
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
