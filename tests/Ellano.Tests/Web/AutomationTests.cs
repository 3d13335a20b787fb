/*
 * Checks audits, event logs, rules and devices through the running program, partly over its HTTP
 * routes and partly through managers resolved in-process. A saved task is the usual trigger: its
 * audit is stored and then processed in the background, so the tests poll the tenant database or
 * the MongoDB audit collection before they assert. TasksApp and TasksDocType look up the seeded
 * tasks app that the rules are built on; RefreshActionsAsync writes the action list,
 * SaveRuleOnCreatedTasksAsync then saves a rule with one action over it, Notification supplies
 * that action's columns, and SaveRuleAsync saves rules with no actions. Each test marks its rows
 * with a random six-character hex code.
 */
using System.Text.Json;
using Ellano.Dependency;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Data;
using MongoDB.Bson;
using MongoDB.Driver;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Audits through the real program: a save through the generic route pools its audit
    /// (Repository), and at the commit AuditManager stores it in the tenant's document store.
    /// </summary>
    [Collection("Program")]
    public class AutomationTests
    {
        private readonly ProgramFixture _program;

        public AutomationTests(ProgramFixture program) => _program = program;

        [Fact]
        public async Task AnUpdatedRecordsAuditHoldsItsOldAndNewValues()
        {
            // Only the task manager is refreshed, because this test saves tasks and reads the
            // audits from MongoDB.
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");
            var code = "A" + Guid.NewGuid().ToString("N")[..6];
            // SeriesId -1 with no TaskId creates the task; the TaskId in the response is what the
            // second save uses.
            var task = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Old " + code, StartDate = DateTime.Today });

            // The same TaskId makes this an update, from "Old {code}" to "New {code}".
            await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, TaskId = task.GetProperty("TaskId").GetInt64(), Subject = "New " + code, StartDate = DateTime.Today });

            // The audits collection lives in the tenant's own MongoDB database, named by
            // TenantDb().
            var audits = new MongoClient(ProgramFixture.Mongo).GetDatabase(TenantDb()).GetCollection<BsonDocument>("ellanoautomation_audits");
            // Matches the tasks table and a NewEntity containing "New {code}"; the code is hex, so
            // it holds no regex metacharacters.
            var filter = Builders<BsonDocument>.Filter.Eq("TableName", "ellanocommunications_tasks") & Builders<BsonDocument>.Filter.Regex("NewEntity", new BsonRegularExpression("New " + code));
            // The commit stores the audits without awaiting them (StartupBase.OnTransactionCommited).
            for (var i = 0; i < 50 && await audits.CountDocumentsAsync(filter) == 0; i++) await Task.Delay(100);
            // Single demands exactly one audit for this update, and its OldEntity has to hold the
            // old subject.
            var audit = (await audits.Find(filter).ToListAsync()).Single();
            Assert.Contains("Old " + code, audit["OldEntity"].AsString);
        }

        /// <summary>The tasks app and its doc type (seeded in every tenant).</summary>
        internal static long TasksApp() => Convert.ToInt64(TenantSql("select installedappid from ellano_installedapps where uniqueid = @u", ("u", "Galmelio_Extension_Communication_Tasks_App_Tasks")));

        /// <summary>
        /// The tasks doc type, found by its table name.
        /// </summary>
        internal static long TasksDocType() => Convert.ToInt64(TenantSql("select doctypeid from ellanoforms_doctypes where doctypetablename = 'ellanocommunications_tasks'"));

        /// <summary>
        /// Its completed event log, archived, in the record's timeline (gettimelinelogs); the
        /// commit processes the audits without awaiting them (StartupBase.InvokeAudits).
        /// </summary>
        [Fact]
        public async Task ASavedRecordsAuditIsProcessedIntoItsCreatedEventShownInItsTimeline()
        {
            // The rule manager is refreshed too, because the timeline route belongs to it.
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager", "Ellano.Platform.Automation.Managers.RuleManager");

            var task = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Event " + Guid.NewGuid().ToString("N")[..6], StartDate = DateTime.Today });

            // The timeline is keyed by the task's VersionGuid and the tasks app's id.
            var timeline = $"ellano/notificationrule/platform/gettimelinelogs/refid/{task.GetProperty("VersionGuid").GetString()}/installedappid/{TasksApp()}/ispriority/false";
            JsonElement logs = default;
            // The loop assigns inside its condition and polls up to 200 times at 100 ms until the
            // timeline has an entry.
            for (var i = 0; i < 200 && (logs = await GetAsync(client, timeline)).GetArrayLength() == 0; i++) await Task.Delay(100);
            var log = Assert.Single(logs.EnumerateArray());
            Assert.Equal("ellanocommunications_tasks_created", TenantSql("select eventname from ellanoautomation_events where eventid = " + log.GetProperty("EventId").GetInt64()));
            // 3 is the status this test expects of a log that is completed and archived.
            Assert.Equal(3, log.GetProperty("EventLogStatusId").GetInt32());
        }

        /// <summary>
        /// The change of a property of the tasks' doc type is logged as its updated event, and the
        /// user's activity log between the dates lists it; a user with none gets "No Data Found".
        /// </summary>
        [Fact]
        public async Task AnUpdatedTasksChangedPropertyIsLoggedAsItsUpdatedEventInTheUsersActivity()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            // Ensures that the tasks doc type has a "subject" property, inserting it only when it
            // is missing, with the smallest tenant id from the common database.
            TenantSql("insert into ellanoforms_docproperties (doctypeid, docpropertyname, tenantid) select @d, 'subject', @t " +
                "where not exists (select 1 from ellanoforms_docproperties where doctypeid = @d and docpropertyname = 'subject')",
                ("d", TasksDocType()), ("t", Convert.ToInt64(Sql(CommonDb, "select min(tenantid) from ellanocommon_tenants"))));
            // The client is refreshed after the property row exists.
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager", "Ellano.Platform.Automation.Managers.RuleManager");
            var task = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Old " + code, StartDate = DateTime.Today });

            await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, TaskId = task.GetProperty("TaskId").GetInt64(), Subject = "New " + code, StartDate = DateTime.Today });

            // Finds the event name and the old value of the log whose new value is the new
            // subject.
            const string Logged = "select e.eventname || ' ' || l.oldvalue from ellanoautomation_eventlogs l join ellanoautomation_events e on e.eventid = l.eventid where l.newvalue = @n";
            object name = null;
            // The query yields null until the log row exists.
            for (var i = 0; i < 200 && (name = TenantSql(Logged, ("n", "New " + code))) == null; i++) await Task.Delay(100);
            // The event name is the table name, the property and "updated", and the old value is
            // the subject before the change.
            Assert.Equal("ellanocommunications_tasks_subject_updated Old " + code, name as string);
            // Today's local date is used as both ends of the activity range.
            var today = DateTime.Now.ToString("yyyy-MM-dd");
            var activity = await GetAsync(client, $"ellano/notificationrule/platform/downloadactivityloginjson/userid/1/fromdate/{today}/todate/{today}");
            // User 987654 is expected to have no activity, so the raw JSON is read, and its code
            // "402" is the "No Data Found" answer.
            var nobody = await Json(await client.GetAsync($"apis/v4/ellano/notificationrule/platform/downloadactivityloginjson/userid/987654/fromdate/{today}/todate/{today}"));
            Assert.Contains("New " + code, activity.ToString());
            Assert.Equal("402", nobody.GetProperty("code").GetString());
        }

        /// <summary>
        /// A doc type's event notes refreshed (refreshnotes) give the updated event of a property
        /// named "id" its template, "Id Updated", as any other property's.
        /// </summary>
        [Fact]
        public async Task RefreshedEventNotesGiveAPropertyNamedIdItsUpdatedTemplate()
        {
            // A table name of "notes_" plus the hex code.
            var table = "notes_" + Guid.NewGuid().ToString("N")[..6];
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.DocTypeManager", "Ellano.Platform.Automation.Managers.RuleManager");
            // A doc type whose identity primary key is "{table}pk" and whose one column, a string
            // of length 20, is named "id".
            var xml = $"<Doctype><TableName>{table}</TableName><PrimaryKeyColumn>{table}pk</PrimaryKeyColumn><IsIdentity>true</IsIdentity><DocTypeUniqueId>{table}</DocTypeUniqueId><Columns>" +
                $"<DataTableColumn><IndexNumber>1</IndexNumber><Length>20</Length><Name>id</Name><DataType>STRING</DataType><DocpropertyUniqueId>id</DocpropertyUniqueId><DocTypeUniqueId>{table}</DocTypeUniqueId></DataTableColumn></Columns><DoctypeRelation /></Doctype>";
            // Imported as a multipart file beside RequestTypeId "3"; status 0 is required before
            // going on.
            var imported = await Json(await client.PostAsync("apis/v4/ellano/platform/doctypes/importdoctype/options", new MultipartFormDataContent { { new StringContent("3"), "RequestTypeId" }, { new StringContent(xml), "file", table + ".xml" } }));
            Assert.True(0 == imported.GetProperty("status").GetInt32(), imported.ToString());
            // The imported doc type is found by its unique id, which the XML set to the table
            // name.
            var docType = TenantSql("select doctypeid from ellanoforms_doctypes where uniqueid = @n", ("n", table));

            // Refreshes the notes of the new doc type, with Isrefresh false.
            var refreshed = await Json(await client.PostAsync($"apis/v4/ellano/notificationrule/platform/refreshnotes/DoctypeId/{docType}/Isrefresh/false", null));

            const string Alias = "select t.eventaliasname from ellanoautomation_eventtemplates t join ellanoautomation_events e on e.eventid = t.eventid where e.eventname = @n";
            object alias = null;
            // The updated event of the "id" property is named "{table}_id_updated"; the loop waits
            // for its template.
            for (var i = 0; i < 100 && (alias = TenantSql(Alias, ("n", table + "_id_updated"))) == null; i++) await Task.Delay(100);
            Assert.True(refreshed.GetProperty("status").GetInt32() == 0, refreshed.ToString());
            // The alias "Id Updated" is the property's name in title case followed by "Updated".
            Assert.Equal("Id Updated", alias);
        }

        /// <summary>An event's template saved (savetemplate) with a note per language keeps each note.</summary>
        [Fact]
        public async Task AnEventTemplateSavedWithANotePerLanguageKeepsEachNote()
        {
            // The event is inserted directly, and the client is refreshed after that.
            var eventId = Convert.ToInt64(TenantSql("insert into ellanoautomation_events (eventname) values (@n) returning eventid", ("n", "notes_" + Guid.NewGuid().ToString("N")[..6])));
            var client = await _program.RefreshedAsync("Ellano.Platform.Automation.Managers.RuleManager");

            // Two notes, in languages 1 and 2.
            var saved = await PostAsync(client, "ellano/notificationrule/platform/savetemplate", new
            {
                EventId = eventId, EventTempNotes = new[] { new { NotesText = "Created", LanguageId = 1 }, new { NotesText = "Erstellt", LanguageId = 2 } },
            });

            // Read back in language order, the notes are "Created,Erstellt".
            Assert.Equal("Created,Erstellt", TenantSql("select string_agg(notestext, ',' order by languageid) from ellanoautomation_eventtemplatenotes where templateid = @t", ("t", saved.GetProperty("TemplateId").GetInt64())));
        }

        /// <summary>The automation actions, as the program writes them from its action providers (RefreshNotificationProviders).</summary>
        internal static async Task RefreshActionsAsync(ProgramFixture program)
        {
            var client = await program.RefreshedAsync("Ellano.Platform.Automation.Managers.RuleManager");
            // With succeeds: false passed to the helper, the test checks for status 0 on the next
            // line itself.
            var refreshed = await PostAsync(client, "ellano/notificationrule/platform/RefreshNotificationProviders", new { }, succeeds: false);
            Assert.True(refreshed.GetProperty("status").GetInt32() == 0, refreshed.ToString());
        }

        /// <summary>
        /// A rule saved (saverule) on the tasks' created event, over a rule provider on the tasks'
        /// doc type, whose condition holds for subject "Fire {code}", with one approved action
        /// "Remind {code}" of the named action (RefreshActionsAsync writes it) and the given columns;
        /// gives the rule action's id.
        /// </summary>
        internal static async Task<long> SaveRuleOnCreatedTasksAsync(ProgramFixture program, string code, string action, Dictionary<string, object> columns)
        {
            // The actions are written first, so the named action exists when it is looked up.
            await RefreshActionsAsync(program);
            var client = await program.RefreshedAsync("Ellano.Platform.Automation.Managers.RuleManager");
            // First throws when no action has that name.
            var actionId = (await GetAsync(client, "ellano/notificationrule/platform/getactions")).EnumerateArray().First(a => a.GetProperty("ActionName").GetString() == action).GetProperty("ActionId").GetInt64();
            // Each call gets a new rule provider on the tasks doc type and app.
            var provider = await PostAsync(client, "ellano/notificationrule/platform/saveruleprovider", new { RuleProviderName = "Tasks " + code, DoctypeId = TasksDocType(), InstalledAppId = TasksApp() });
            // The caller's columns are copied first, so ActionId, RuleActionName and AutoApproved
            // replace any keys of the same name.
            var ruleAction = new Dictionary<string, object>(columns) { ["ActionId"] = actionId, ["RuleActionName"] = "Remind " + code, ["AutoApproved"] = true };
            // TryAdd keeps a Users value the caller gave, such as Notification's "createdby", and
            // otherwise adds "".
            ruleAction.TryAdd("Users", "");
            ruleAction.TryAdd("SecondaryUsers", "");
            // Rule type 1, active from today, with the condition on the subject and one event
            // group whose event type 6 is the created event.
            await PostAsync(client, "ellano/notificationrule/platform/saverule", new
            {
                RuleName = "Rule " + code, RuleType = 1, StatusId = 1, StartDate = DateTime.Today, SqlWhere = $"subject = 'Fire {code}'",
                RuleProviderId = provider.GetProperty("RuleProviderId").GetInt64(),
                EventGroupData = new[] { new { RuleEventData = new[] { new { EventType = 6 } }, RuleActionData = new[] { ruleAction } } },
            });
            // The rule action is found by its name "Remind {code}".
            return Convert.ToInt64(TenantSql("select ruleactionid from ellanoautomation_ruleactions where ruleactionname = @u", ("u", "Remind " + code)));
        }

        /// <summary>A Send Notification action to the task's creator, with the subject in its text.</summary>
        private static Dictionary<string, object> Notification(string code, object recipients = null) => new()
        {
            ["Users"] = "createdby", ["BString1"] = $"Rule {code} {{{{subject}}}}", ["BString2"] = "A task", ["RecipientsData"] = recipients,
        };

        [Fact]
        public async Task ASavedRuleOnCreatedTasksRemindsOnceForTheTaskItsConditionHoldsAndAuditsGoOn()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            // The rule is saved before the task client is refreshed.
            await SaveRuleOnCreatedTasksAsync(_program, code, "Send Notification", Notification(code));
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager", "Ellano.Platform.Reminders.Managers.ReminderManager");

            // Three tasks: only "Fire {code}" meets the rule's condition, while "Hold" and "After"
            // do not.
            await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Hold " + code, StartDate = DateTime.Today });
            var fired = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Fire " + code, StartDate = DateTime.Today });
            var after = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "After " + code, StartDate = DateTime.Today });

            // The audits of the fired task and of the one after it, processed into completed (archived) event logs.
            const string Done = "select count(*) from ellanoautomation_eventlogs where refguid in (@f, @a)";
            // The values are cast to object so that both tuples fit one array of parameters.
            var guids = new[] { ("f", (object)fired.GetProperty("VersionGuid").GetString()), ("a", after.GetProperty("VersionGuid").GetString()) };
            // Waits until both the fired task and the task after it have an event log, so
            // processing did not stop after the rule ran.
            for (var i = 0; i < 200 && Convert.ToInt64(TenantSql(Done, guids)) < 2; i++) await Task.Delay(100);
            Assert.Equal(2L, TenantSql(Done, guids));
            var subjects = (await GetAsync(client, "ellano/reminders/platform/getuserreminders/pageindex/0")).EnumerateArray()
                .Select(r => r.GetProperty("Subject").GetString()).Where(s => s?.StartsWith("Rule " + code) == true);
            // Exactly one reminder; the "{{subject}}" in the action's text was filled with the
            // fired task's subject, giving "Rule {code} Fire {code}".
            Assert.Equal(new[] { $"Rule {code} Fire {code}" }, subjects);
        }

        /// <summary>
        /// A rule's second action throws (its condition names no column of the task); what its
        /// first action, an Execute Query, wrote in the same run stays.
        /// </summary>
        [Fact]
        public async Task AFailingRuleActionKeepsWhatTheActionBeforeItWrote()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            await RefreshActionsAsync(_program);
            var client = await _program.RefreshedAsync("Ellano.Platform.Automation.Managers.RuleManager", "Ellano.Platform.Communications.Managers.TaskManager");
            // The Execute Query action, looked up by name.
            var actionId = (await GetAsync(client, "ellano/notificationrule/platform/getactions")).EnumerateArray().First(a => a.GetProperty("ActionName").GetString() == "Execute Query").GetProperty("ActionId").GetInt64();
            var provider = await PostAsync(client, "ellano/notificationrule/platform/saveruleprovider", new { RuleProviderName = "Tasks " + code, DoctypeId = TasksDocType(), InstalledAppId = TasksApp() });
            // Both actions run the same update, which renames "Fire {code}" to "Done {code}", and
            // differ only in name and in their own SqlWhere.
            object Action(string name, string where) => new
            {
                ActionId = actionId, RuleActionName = name + code, AutoApproved = true, Users = "", SecondaryUsers = "", SqlWhere = where, String4 = 1, BString2 = "0",
                BString1 = $"update ellanocommunications_tasks set subject = 'Done {code}' where subject = 'Fire {code}'",
            };
            // The first action has an empty condition; the second names a column the tasks table
            // does not have, so it throws after the first has run.
            await PostAsync(client, "ellano/notificationrule/platform/saverule", new
            {
                RuleName = "Rule " + code, RuleType = 1, StatusId = 1, StartDate = DateTime.Today, SqlWhere = $"subject = 'Fire {code}'",
                RuleProviderId = provider.GetProperty("RuleProviderId").GetInt64(),
                EventGroupData = new[] { new { RuleEventData = new[] { new { EventType = 6 } }, RuleActionData = new[] { Action("Update ", ""), Action("Fail ", "nosuchcolumn = 1") } } },
            });

            // Creating a "Fire" task sets the rule off.
            var fired = await PostAsync(client, "ellano/communications/tasks/savetask", new { RefId = 0, SeriesId = -1, Subject = "Fire " + code, StartDate = DateTime.Today });

            const string Done = "select count(*) from ellanoautomation_eventlogs where refguid = @f";
            var guid = ("f", (object)fired.GetProperty("VersionGuid").GetString());
            // Waits for the fired task's event log before looking at its subject.
            for (var i = 0; i < 200 && Convert.ToInt64(TenantSql(Done, guid)) < 1; i++) await Task.Delay(100);
            // The first action's update is still in place, so the task's subject reads "Done
            // {code}".
            Assert.Equal("Done " + code, TenantSql("select subject from ellanocommunications_tasks where taskid = @t", ("t", fired.GetProperty("TaskId").GetInt64())));
        }

        [Fact]
        public async Task ARuleIsSavedWithItsActionsRecipients()
        {
            var code = Guid.NewGuid().ToString("N")[..6];

            // The action's recipients name user 1 as "|1|" and no roles.
            var action = await SaveRuleOnCreatedTasksAsync(_program, code, "Send Notification", Notification(code, new { UserRecipients = "|1|", RoleRecipients = "" }));

            var client = await _program.RefreshedAsync("Ellano.Platform.Automation.Managers.RuleManager");
            // The stored user recipients come back as the same "|1|".
            Assert.Equal("|1|", (await GetAsync(client, "ellano/notificationrule/platform/getactionrecipient/RuleActionId/" + action)).GetProperty("UserRecipients").GetString());
        }

        /// <summary>A scheduled rule's active instance (saverule makes it) goes with the rule (deleterule).</summary>
        [Fact]
        public async Task ADeletedScheduledRulesActiveInstanceIsDeletedWithIt()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            var client = await _program.RefreshedAsync("Ellano.Platform.Automation.Managers.RuleManager");
            // Rule type 2 with no conditions; saving it has to create exactly one active instance.
            var ruleId = await SaveRuleAsync(client, code, 2, new object[0]);
            const string Active = "select count(*) from ellanoautomation_activerules where ruleid = @r";
            Assert.Equal(1L, TenantSql(Active, ("r", ruleId)));

            // Deletes the rule by id with an empty body; the status is checked on the next line.
            var deleted = await PostAsync(client, "ellano/notificationrule/platform/deleterule/RuleId/" + ruleId, new { }, succeeds: false);

            Assert.True(deleted.GetProperty("status").GetInt32() == 0, deleted.ToString());
            Assert.Equal(0L, TenantSql(Active, ("r", ruleId)));
        }

        /// <summary>A rule saved (saverule) with a condition that fails its validation (an empty From value) keeps no such condition.</summary>
        [Fact]
        public async Task ARulesConditionWithAnEmptyFromValueIsNotSaved()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            var client = await _program.RefreshedAsync("Ellano.Platform.Automation.Managers.RuleManager");

            // One condition on subject with an empty FromValue.
            var ruleId = await SaveRuleAsync(client, code, 1, new[] { new { PropertyName = "subject", OperatorType = 1, FromValue = "" } });

            // The rule itself is saved, but none of its conditions is.
            Assert.Equal(0L, TenantSql("select count(*) from ellanoautomation_ruleconditions where ruleid = @r", ("r", ruleId)));
        }

        /// <summary>Saves (saverule) a rule of the given type with these conditions under a new Tasks rule provider; returns its id.</summary>
        private static async Task<long> SaveRuleAsync(HttpClient client, string code, int ruleType, object[] conditions)
        {
            // A new provider for each rule, on the tasks doc type and app.
            var provider = await PostAsync(client, "ellano/notificationrule/platform/saveruleprovider", new { RuleProviderName = "Tasks " + code, DoctypeId = TasksDocType(), InstalledAppId = TasksApp() });
            var rule = await PostAsync(client, "ellano/notificationrule/platform/saverule", new
            {
                RuleName = "Rule " + code, RuleType = ruleType, StatusId = 1, StartDate = DateTime.Today, RuleProviderId = provider.GetProperty("RuleProviderId").GetInt64(),
                RuleConditionData = conditions,
            });
            // The saved rule's id, read from the response.
            return rule.GetProperty("RuleId").GetInt64();
        }

        /// <summary>An app's exported rules (ExportRulesAsync) hold each rule provider's rules.</summary>
        [Fact]
        public async Task AnAppsExportedRuleProviderHoldsItsRules()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            await SaveRuleOnCreatedTasksAsync(_program, code, "Send Notification", Notification(code));

            // Called in-process with a select request for Admin(), on the tasks app.
            var exported = await DependencyConfig.Resolve<IRuleManager>().ExportRulesAsync(SelectRequest.NewRequest(Admin()), TasksApp());

            // Single demands exactly one provider with this run's name.
            var provider = exported.RuleProviders.Single(p => p.RuleProviderName == "Tasks " + code);
            // Null Rules gives a null sequence, which fails the comparison.
            Assert.Equal(new[] { "Rule " + code }, provider.Rules?.Select(r => r.RuleName));
        }

        /// <summary>A device saved again (SaveDeviceAsync) with its id and its OS's id updates that device.</summary>
        [Fact]
        public async Task ADeviceSavedAgainWithItsIdIsUpdated()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            // Logging in comes before calling the device manager in-process with Admin().
            await _program.LoginAsAdminAsync();
            var manager = DependencyConfig.Resolve<IDeviceManager>();
            // Two devices on one OS, so at most one has the OS's id as its own.
            var devices = new List<Ellano.Platform.Automation.Infos.Device>();
            // Two devices on the same OS name, differing only in browser, both of device type 1.
            foreach (var browser in new[] { "A", "B" })
                devices.Add((await manager.SaveDeviceAsync(ActionRequest.NewRequest(Admin()), new Ellano.Platform.Automation.Requests.Device { OsName = "Os " + code, BrowserName = browser + code, DeviceTypeId = 1 })).Result);
            // The device picked is one whose own id differs from its OS's id.
            var device = devices.First(d => d.DeviceId != d.OsId);

            // Saved again with its DeviceId and OsId, now as device type 2.
            await manager.SaveDeviceAsync(ActionRequest.NewRequest(Admin()), new Ellano.Platform.Automation.Requests.Device { DeviceId = device.DeviceId, OsId = device.OsId, OsName = device.OsName, BrowserName = device.BrowserName, DeviceTypeId = 2 });

            // The existing row now has device type 2.
            Assert.Equal(2L, Convert.ToInt64(TenantSql("select devicetypeid from ellano_devices where deviceid = @d", ("d", device.DeviceId))));
        }

        /// <summary>The share of a workflow's open pre-tasks whose query finds rows (getoverallpercentage).</summary>
        [Fact]
        public async Task TheOverallPercentageCountsTheOpenPreTasksWhoseQueryFindsRows()
        {
            // One workflow with three pre-tasks: "done" is open and its query finds a row,
            // "pending" is open and finds none, and "closed" is completed. Of the two open
            // pre-tasks one finds rows, which gives 50.
            TenantSql("with w as (insert into ellanoautomationutilities_workflows default values returning workflowid) " +
                "insert into ellanoautomationutilities_progesstodos (workflowid, name, query, ispretask, iscompleted) select workflowid, n, q, 1, c from w, " +
                "(values ('done', 'select 1', false), ('pending', 'select 1 where false', false), ('closed', 'select 1 where false', true)) t(n, q, c)");
            // The client is refreshed after the seeding.
            var client = await _program.RefreshedAsync("Ellano.Platform.AutomationUtilities.Managers.AutomationProgressManager");

            var percentage = await GetAsync(client, "ellano/platform/automationutilities/getoverallpercentage");

            // The route's answer is read as a decimal and must be 50.
            Assert.Equal(50m, percentage.GetDecimal());
        }
    }
}
