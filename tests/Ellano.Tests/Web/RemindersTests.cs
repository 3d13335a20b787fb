/*
 * Exercises the reminder and instant-reminder endpoints of the running program through HTTP
 * clients from ProgramFixture, and checks the results both through the API and with direct SQL
 * against tenant databases. Every test first logs in as the admin through AdminAsync, which puts
 * the returned session id on the client as a bearer token and refreshes the ReminderManager before
 * any reminder route is called. The instant-reminder tests also refresh the
 * InstantReminderManager. The cross-tenant tests share one extra tenant, cached in a static field,
 * and seed matching rows in both tenants with the Copy SQL, linked by a fresh RefGuid.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Ellano.Configurations;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Reminders through the generic route, after the managers' data APIs are refreshed.
    /// </summary>
    [Collection("Program")]
    public class RemindersTests
    {
        /// <summary>
        /// Route prefix for the reminder manager; each call appends a lower-case method segment
        /// and, where needed, name/value path pairs such as pageindex/0 or ReminderType/6.
        /// </summary>
        private const string Reminders = "apis/v4/ellano/reminders/platform/";
        /// <summary>
        /// Fixture that xUnit injects for the Program collection; it supplies the clients, the test
        /// server and the SQL helpers used here.
        /// </summary>
        private readonly ProgramFixture _program;

        public RemindersTests(ProgramFixture program) => _program = program;

        /// <summary>The admin's client, with the ReminderManager refreshed, and the admin's session.</summary>
        private async Task<(HttpClient Client, JsonElement Session)> AdminAsync()
        {
            // Starts from a client without credentials, so the login request itself goes out
            // unauthenticated.
            var client = _program.Anonymous();
            var login = await Json(await client.PostAsJsonAsync("Account/ValidateAndLogin", new { UserName = ProgramFixture.AdminUserName, Password = ProgramFixture.AdminPassword }));
            var session = login.GetProperty("currentSession");
            // From here on, the session id goes out as a bearer token with the refresh call below
            // and with every later request on this client.
            client.DefaultRequestHeaders.Authorization = new("Bearer", session.GetProperty("sessionId").GetString());
            // The manager is named by its full type name; the session is returned as well because
            // the tests need its userId, tenantId, ellanoId and sessionId.
            await RefreshAsync(client, "Ellano.Platform.Reminders.Managers.ReminderManager");
            return (client, session);
        }

        /// <summary>
        /// Reads the caller's unread count; the tests compare it before and after a change rather
        /// than expecting an absolute number, so reminders left by earlier calls do not affect the
        /// check.
        /// </summary>
        private static async Task<long> UnreadAsync(HttpClient client)
        {
            var counts = await Json(await client.GetAsync(Reminders + "getunreadreminderscount"));
            // The result property is itself a JSON string, so it is parsed a second time to read
            // NotificationCount as a 64-bit number.
            return JsonDocument.Parse(counts.GetProperty("result").GetString()).RootElement.GetProperty("NotificationCount").GetInt64();
        }

        /// <summary>
        /// Every reminder sent here has type 6 and a bold-marked message; the unread queries later
        /// use the same type 6, so the two must match. A toUserId of 0 is what the refusal test
        /// uses.
        /// </summary>
        private static async Task<JsonElement> SendAsync(HttpClient client, long toUserId, string subject)
            => await Json(await client.PostAsJsonAsync(Reminders + "sendreminder", new { ToUserId = toUserId, Subject = subject, Message = "<b>Call the customer</b>", ReminderTypeId = 6 }));

        [Fact]
        public async Task ASentReminderRaisesTheUnreadCountUntilItIsMarkedRead()
        {
            var (client, session) = await AdminAsync();
            // Baseline count: the assertions expect exactly one more after sending and this same
            // value again after marking the reminder read.
            var before = await UnreadAsync(client);
            // A fresh Guid in the subject lets the test find its own reminder among others in the
            // lists.
            var subject = "Follow up " + Guid.NewGuid();

            // The admin sends the reminder to themselves, so the admin's own unread count is the
            // one that should move.
            var sent = await SendAsync(client, session.GetProperty("userId").GetInt64(), subject);
            var raised = await UnreadAsync(client);
            var unread = await Json(await client.GetAsync(Reminders + "getunreadreminders/ReminderType/6"));
            // Only page 0 is fetched, so the new reminder is expected on the first page.
            var list = await Json(await client.GetAsync(Reminders + "getuserreminders/pageindex/0"));
            // Like the count, the list arrives as a JSON string in result; First throws if no
            // entry has the subject, which fails the test before any assertion runs.
            var reminder = JsonDocument.Parse(list.GetProperty("result").GetString()).RootElement.EnumerateArray()
                .First(r => r.GetProperty("Subject").GetString() == subject);
            // Sets status 2 on the reminder, using its ReminderId read as a string; the last
            // assertion expects this to bring the count back to the baseline.
            var read = await Json(await client.PostAsync(Reminders + "changereminderstatus/reminderid/" + reminder.GetProperty("ReminderId").GetString() + "/status/2", null));

            // Passing the whole response as the message puts an error body into the test output
            // when the status is not 0.
            Assert.True(sent.GetProperty("status").GetInt32() == 0, sent.ToString());
            Assert.Equal(before + 1, raised);
            Assert.Contains(subject, unread.GetProperty("result").GetString());
            // The stored message is compared with its bold tags stripped, so the check passes
            // whether the markup is kept or not.
            Assert.Equal("Call the customer", reminder.GetProperty("Message").GetString().Replace("<b>", "").Replace("</b>", ""));
            Assert.True(read.GetProperty("status").GetInt32() == 0, read.ToString());
            Assert.Equal(before, await UnreadAsync(client));
        }

        [Fact]
        public async Task AReminderWithoutARecipientIsRefused()
        {
            var (client, _) = await AdminAsync();

            // Recipient 0 should produce the validation text checked below, which is searched for
            // in the whole serialized response.
            var sent = await SendAsync(client, 0, "Nobody");

            Assert.Contains("RecipientId cannot be 0", sent.ToString());
        }

        /// <summary>
        /// An instant reminder is saved in its app's Draft stage; sent (status Active), it reaches
        /// the users of its report's rows (the instant reminders report, by their creator) in the
        /// background; a reminder without a report is refused.
        /// </summary>
        [Fact]
        public async Task AnInstantReminderIsSavedAsDraftAndOnceActiveReachesItsReportsUser()
        {
            var (client, session) = await AdminAsync();
            // Refreshes the instant-reminder manager on top of the ReminderManager already
            // refreshed by AdminAsync.
            await RefreshAsync(client, "Ellano.Platform.Communications.Reminders.Managers.InstantReminderManager");
            var report = await ReportTests.InstantRemindersReportAsync(client);
            // Actions are refreshed first so that getactions lists the Send Notification action
            // looked up next; First throws if no action has exactly that name.
            await AutomationTests.RefreshActionsAsync(_program);
            var action = (await GetAsync(client, "ellano/notificationrule/platform/getactions")).EnumerateArray().First(a => a.GetProperty("ActionName").GetString() == "Send Notification");
            // One statement inserts an installed app, a stage status and one stage per name from
            // the unnest array, all for the admin's tenant. Every returned row carries the same
            // installedappid, which becomes the reminder's InstalledAppId. The assertion below
            // expects the save to put the reminder in the Draft stage.
            var app = TenantSql("with a as (insert into ellano_installedapps default values returning installedappid), s as (insert into ellano_stagestatus default values returning stagestatusid) " +
                "insert into ellano_stages (stagename, installedappid, stagestatusid, tenantid, statusid) select n, installedappid, stagestatusid, @t, 1 from a, s, unnest(array['Draft', 'Active', 'InProgress', 'Completed']) n returning installedappid",
                ("t", session.GetProperty("tenantId").GetInt64()));
            var subject = "Renewals " + Guid.NewGuid();
            // A mutable dictionary lets one payload be saved, then sent with an id and a status
            // added, then saved again without the id and with ReportId 0.
            var reminder = new Dictionary<string, object> { ["Subject"] = subject, ["Body"] = "Your plan renews soon", ["ReportId"] = report, ["InstalledAppId"] = app, ["ActionId"] = action.GetProperty("ActionId").GetInt64(), ["Users"] = "|createdby|", ["String4"] = "6", ["ReminderFilters"] = Array.Empty<object>(), ["DefaultReminderReport"] = new { } };

            // Result unwraps the response; the saved draft carries the new InstantReminderId and
            // its StageName.
            var saved = Result(await Json(await client.PostAsJsonAsync(Instant + "saveinstantreminder", reminder)));
            reminder["InstantReminderId"] = saved.GetProperty("InstantReminderId").GetInt64();
            // The stored id and status 2 are added so that the send acts on the draft that was
            // just saved.
            reminder["ReminderStatus"] = 2;
            // The send response is not read; delivery happens in the background, so the loop below
            // polls for it.
            await client.PostAsJsonAsync(Instant + "sendinstantreminder", reminder);
            var received = false;
            // Makes up to 100 checks and waits 100 ms after each one, about ten seconds in all,
            // and stops once the subject appears among the unread type-6 reminders.
            for (var i = 0; i < 100 && !received; i++, await Task.Delay(100))
                received = (await Json(await client.GetAsync(Reminders + "getunreadreminders/ReminderType/6"))).GetProperty("result").GetString()?.Contains(subject) == true;
            // With the id removed and ReportId set to 0, the next save carries no existing
            // reminder and no report, which should be refused.
            reminder.Remove("InstantReminderId");
            reminder["ReportId"] = 0;
            var refused = await Json(await client.PostAsJsonAsync(Instant + "saveinstantreminder", reminder));

            Assert.Equal("Draft", saved.GetProperty("StageName").GetString());
            Assert.True(received);
            Assert.Contains("Report Is Mandatory", refused.ToString());
        }

        /// <summary>
        /// Route prefix for the instant-reminder manager; its method segments appear in both lower
        /// case and PascalCase.
        /// </summary>
        private const string Instant = "apis/v4/ellano/instantreminders/platform/";
        /// <summary>
        /// Unique id of the report whose reportid Copy looks up.
        /// </summary>
        private const string InstantRemindersReport = "Ellano_CustomerSuccess_Communications_Reminders_AppReport_InstantReminders";

        /// <summary>An instant reminder row (@v: its RefGuid) with a stage, on the action and report the program wrote (see OtherTenantAsync).</summary>
        private const string Copy = "with s as (insert into ellano_stages (stagename) values ('Draft') returning stageid) insert into ellanocommunications_instantreminders " +
            "(subject, reportid, actionid, stageid, reminderstatus, refguid, tenantid) select 'Renewals ' || @v, r.reportid, a.actionid, stageid, 1, @v, @t from s, " +
            "(select min(reportid) reportid from ellanoanalytics_reports where uniqueid = '" + InstantRemindersReport + "') r, (select min(actionid) actionid from ellanoautomation_actions where actionname = 'Send WhatsApp') a returning instantreminderid";

        /// <summary>
        /// Cached id of the extra tenant; 0 means it has not been registered yet. Because it is
        /// static, the tenant is registered once for the whole test run.
        /// </summary>
        private static long _otherTenant;

        /// <summary>
        /// A tenant registered beside the template tenant, once for these tests (a registration refreshes all its providers); its id. The template tenant's automation actions
        /// (RefreshNotificationProviders) and reports (refreshdatalists, refreshreports) are written first,
        /// so the new tenant's database, a copy of the template tenant's, holds them too.
        /// </summary>
        private async Task<long> OtherTenantAsync(HttpClient client)
        {
            // Later callers reuse the first registration instead of registering another tenant.
            if (_otherTenant != 0) return _otherTenant;
            // If these ran after registration, Copy's subqueries would find no action or report in
            // the new tenant, and min() over no rows would leave reportid and actionid null.
            await AutomationTests.RefreshActionsAsync(_program);
            await ReportTests.InstantRemindersReportAsync(client);
            // RegisterTenantAsync returns the owner's email, which the query below turns into a
            // tenant id.
            var owner = await TenantTests.RegisterTenantAsync(_program);
            // Goes from the user with that email, through its usertenants row matched on ellanoid
            // = username, to the tenant; Convert.ToInt64 accepts whichever numeric type the scalar
            // comes back as.
            return _otherTenant = Convert.ToInt64(Sql(CommonDb, "select t.tenantid from ellanocommon_tenants t join ellanocommon_usertenants ut on ut.tenantid = t.tenantid " +
                "join ellanocommon_users u on u.username = ut.ellanoid where u.email = @u", ("u", owner)));
        }

        /// <summary>
        /// An instant reminder sent to all tenants is activated in each other tenant holding it (by
        /// its RefGuid) under that tenant's admin; the caller's own tenant is left out.
        /// </summary>
        [Fact]
        public async Task AnInstantReminderSentToAllTenantsIsActivatedInTheOtherTenant()
        {
            var (client, session) = await AdminAsync();
            await RefreshAsync(client, "Ellano.Platform.Communications.Reminders.Managers.InstantReminderManager");
            // The extra tenant is registered at most once across the cross-tenant tests.
            var other = await OtherTenantAsync(client);
            var (tenant, refGuid) = (session.GetProperty("tenantId").GetInt64(), Guid.NewGuid().ToString());
            // Seeds the same instant reminder with reminderstatus 1 in both the caller's tenant
            // and the other tenant, each row carrying its own tenantid and sharing the RefGuid.
            Sql(TenantDb(tenant), Copy, ("t", tenant), ("v", refGuid));
            Sql(TenantDb(other), Copy, ("t", other), ("v", refGuid));

            // The response is not read; the effect is checked directly in both databases.
            await client.PostAsync(Instant + "SendInstantReminderToAllTenants/RefGuid/" + refGuid, null);

            const string Status = "select reminderstatus from ellanocommunications_instantreminders where refguid = @v";
            // The other tenant's row should move to 2 while the caller's own row stays at 1, which
            // shows the caller's tenant is skipped.
            Assert.Equal(2L, Convert.ToInt64(Sql(TenantDb(other), Status, ("v", refGuid))));
            Assert.Equal(1L, Convert.ToInt64(Sql(TenantDb(tenant), Status, ("v", refGuid))));
        }

        /// <summary>
        /// An exported instant reminder imported into all tenants is saved, as a draft, in each
        /// other tenant that holds its report (matched by the report's unique id).
        /// </summary>
        [Fact]
        public async Task AnExportedInstantReminderIsImportedIntoTheOtherTenant()
        {
            var (client, session) = await AdminAsync();
            await RefreshAsync(client, "Ellano.Platform.Communications.Reminders.Managers.InstantReminderManager");
            var other = await OtherTenantAsync(client);
            var (tenant, refGuid) = (session.GetProperty("tenantId").GetInt64(), Guid.NewGuid().ToString());
            // Only the caller's tenant is seeded, so the other tenant can get the reminder only
            // through the import; Sql returns the new instantreminderid.
            var id = Sql(TenantDb(tenant), Copy, ("t", tenant), ("v", refGuid));
            // The export's result is an XML string, which is posted back below as a file.
            var xml = (await Json(await client.GetAsync(Instant + "ExportInstantReminder/InstantReminderId/" + id))).GetProperty("result").GetString();

            // Multipart form with RequestTypeId 3 and the exported XML as a file named
            // reminders.xml.
            var imported = await Json(await client.PostAsync(Instant + "ImportToAllTenants/options", new MultipartFormDataContent { { new StringContent("3"), "RequestTypeId" }, { new StringContent(xml), "file", "reminders.xml" } }));

            Assert.True(imported.GetProperty("status").GetInt32() == 0, imported.ToString());
            // Exactly one draft with reminderstatus 1 and the subject Copy built from the RefGuid
            // must exist in the other tenant; the comparison with 1L fits PostgreSQL's bigint
            // result for count(*).
            Assert.Equal(1L, Sql(TenantDb(other), "select count(*) from ellanocommunications_instantreminders where subject = 'Renewals ' || @v and reminderstatus = 1", ("v", refGuid)));
        }

        /// <summary>
        /// The program sends a created reminder to its own hub as a SignalR client at
        /// notificationhuburl + hubname (StartupBase). In tests the program has no socket, so
        /// that setting points at a forwarder on 127.0.0.1 that passes each request to the test server.
        /// </summary>
        [Fact]
        public async Task AConnectedUserReceivesTheNotificationWhenTheReminderIsCreated()
        {
            var (client, session) = await AdminAsync();
            // The forwarder wraps a client bound to the in-memory test server and is disposed when
            // the test ends.
            using var forwarder = new Forwarder(_program.Server.CreateClient());
            // The old value is kept so that finally can restore it; the registry's configuration
            // serves the whole program, so leaving the forwarder URL in place would affect other
            // tests.
            var hubUrl = ConfigurationRegistry.Configuration["notificationhuburl"];
            ConfigurationRegistry.Configuration["notificationhuburl"] = forwarder.Url;
            // The test's own hub connection also reaches the in-memory server: its HTTP handler
            // comes from the test server, and long polling needs only ordinary HTTP requests.
            var hub = new HubConnectionBuilder()
                .WithUrl(new Uri(_program.Server.BaseAddress, "notificationhub"), o =>
                {
                    o.HttpMessageHandlerFactory = _ => _program.Server.CreateHandler();
                    o.Transports = HttpTransportType.LongPolling;
                })
                .Build();
            // Completes with the first notification; TrySetResult ignores any later ones instead
            // of throwing.
            var received = new TaskCompletionSource<JsonElement>();
            // The handler is registered before StartAsync so that no notification can arrive
            // before it is in place.
            hub.On<JsonElement>("sendnotification", n => received.TrySetResult(n));
            try
            {
                await hub.StartAsync();
                // Connect passes the admin's session id, ellano id, user id and tenant id, so that
                // a notification for this user can reach this connection.
                await hub.InvokeAsync("Connect", new
                {
                    SessionId = session.GetProperty("sessionId").GetString(),
                    EllanoId = session.GetProperty("ellanoId").GetString(),
                    UserId = session.GetProperty("userId").GetInt64(),
                    TenantId = session.GetProperty("tenantId").GetInt64(),
                });
                var subject = "Pushed " + Guid.NewGuid();

                await SendAsync(client, session.GetProperty("userId").GetInt64(), subject);
                // Waits at most 30 seconds; WaitAsync throws a TimeoutException if nothing
                // arrives, which fails the test.
                var notification = await received.Task.WaitAsync(TimeSpan.FromSeconds(30));

                Assert.Equal(subject, notification.GetProperty("subject").GetString());
            }
            finally
            {
                // Restores the setting even when the test fails, before the hub connection is
                // disposed.
                ConfigurationRegistry.Configuration["notificationhuburl"] = hubUrl;
                await hub.DisposeAsync();
            }
        }
    }
}
