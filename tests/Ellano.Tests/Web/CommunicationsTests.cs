/*
 * Exercises the comment, call, task and WhatsApp endpoints and the notification hub against the
 * running program, mostly through the fixture's GetAsync and PostAsync helpers on a client that
 * RefreshedAsync returns for the manager under test. Data is set up through the API or by writing
 * rows directly with TenantSql and Sql. GUID-based record ids, stage names and codes keep each
 * lookup to the test's own rows. TasksStage finds the seeded Open and OnHold stages of the tasks
 * app, and the last test stands up a local HTTP listener as the WhatsApp provider, then checks
 * both the request it receives and the delivery record in MongoDB.
 */
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using MongoDB.Bson;
using MongoDB.Driver;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Comments (CommentManager), call logs (CallManager), tasks (TaskManager) and WhatsApp (WhatsappManager) on a
    /// record, through the generic route.
    /// </summary>
    [Collection("Program")]
    public class CommunicationsTests
    {
        /// <summary>
        /// Route prefixes for the comment and task endpoints; the call and WhatsApp tests spell out
        /// their routes inline.
        /// </summary>
        private const string Comments = "ellano/platform/communications/";
        private const string Tasks = "ellano/communications/tasks/";
        private readonly ProgramFixture _program;

        public CommunicationsTests(ProgramFixture program) => _program = program;

        /// <summary>The tasks app's stage (seeded in every tenant) of the given status: "Open" lists its tasks; an approval moves a task to "OnHold".</summary>
        private static long TasksStage(string status) => Convert.ToInt64(TenantSql("select s.stageid from ellano_stages s " +
            "join ellano_stagestatus ss on ss.stagestatusid = s.stagestatusid join ellano_installedapps a on a.installedappid = s.installedappid " +
            "where ss.stagestatusname = @s and a.uniqueid = @u", ("s", status), ("u", "Galmelio_Extension_Communication_Tasks_App_Tasks")));

        [Fact]
        public async Task ACommentIsAddedListedOnItsRecordAndDeleted()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Comments.Managers.CommentManager");
            // A fresh GUID as the record reference means the comment list for it can only hold
            // this test's comment.
            var record = Guid.NewGuid().ToString();

            var saved = await PostAsync(client, Comments + "savecomment", new { CommentSubject = "Visit", CommentBody = "Met the buyer", RefGuId = record, RefId = 7, CommentTypeId = 1 });
            var list = await GetAsync(client, Comments + "getmycommentsbyguid/refGuid/" + record);

            // Assert.Single also returns the one element, which the next checks read.
            var comment = Assert.Single(list.EnumerateArray());
            Assert.Equal(saved.GetProperty("CommentId").GetInt64(), comment.GetProperty("CommentId").GetInt64());
            Assert.Equal("Met the buyer", comment.GetProperty("CommentBody").GetString());
            Assert.Equal("Commented", comment.GetProperty("Action").GetString());
            // succeeds: false is passed to the fixture's PostAsync for the delete, and the
            // returned status is then asserted as 0 directly.
            var deleted = await PostAsync(client, Comments + "deletecomment/commentid/" + comment.GetProperty("CommentId").GetInt64(), new { }, succeeds: false);
            Assert.True(deleted.GetProperty("status").GetInt32() == 0, deleted.ToString());
            Assert.Empty((await GetAsync(client, Comments + "getmycommentsbyguid/refGuid/" + record)).EnumerateArray());
        }

        [Fact]
        public async Task ACommentWithoutSubjectOrBodyIsRefused()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Comments.Managers.CommentManager");

            // Only a record reference is sent, with neither CommentSubject nor CommentBody.
            var saved = await PostAsync(client, Comments + "savecomment", new { RefGuId = Guid.NewGuid().ToString() }, succeeds: false);

            // A refusal comes back as status 2 in the response, which is why succeeds: false is
            // passed.
            Assert.Equal(2, saved.GetProperty("status").GetInt32());
        }

        [Fact]
        public async Task AClientConnectedToTheNotificationHubWithItsSessionIsListedAsTheSessionsUser()
        {
            // The session id is the bearer token of the admin client the fixture logs in.
            var sessionId = (await _program.LoginAsAdminAsync()).DefaultRequestHeaders.Authorization.Parameter;
            await using var hub = new HubConnectionBuilder()
                .WithUrl(new Uri(_program.Server.BaseAddress, "notificationhub"), HttpTransportType.LongPolling, o => o.HttpMessageHandlerFactory = _ => _program.Server.CreateHandler()).Build();
            await hub.StartAsync();

            // Connect passes the session id; the hub then lists this connection under the user
            // that session belongs to.
            await hub.InvokeAsync("Connect", new { SessionId = sessionId });

            // The admin logs in by email, so the expected id is the username stored for that email
            // in the common users table.
            var ellanoId = (string)Sql(CommonDb, "select username from ellanocommon_users where email = @v", ("v", AdminUserName));
            // GetOnlineUsers is static, so the list can also hold other tests' connections;
            // matching on this hub's ConnectionId singles out this one.
            Assert.Contains(Ellano.Platform.Communications.Hubs.NotificationHub.GetOnlineUsers(), u => u.ConnectionId == hub.ConnectionId && u.EllanoId == ellanoId);
        }

        [Fact]
        public async Task ACallWithoutAStageIsLoggedAsOutgoingAndAnswered()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.CallManager");

            // No StageId is sent.
            var call = await PostAsync(client, "ellano/communications/Calls/saveCall", new { PhoneNumber = "9876500000", Subject = "Unstaged" });

            Assert.True(call.GetProperty("CallId").GetInt64() > 0);
            // Subject and number come back as sent, and CallType is 2 for a call saved without a
            // stage.
            Assert.Equal(("Unstaged", "9876500000", 2), (call.GetProperty("Subject").GetString(), call.GetProperty("PhoneNumber").GetString(), call.GetProperty("CallType").GetInt32()));
        }

        [Fact]
        public async Task ACallIsListedByItsStageForItsCaller()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.CallManager");
            var stage = Guid.NewGuid().ToString("N")[..8];
            // Inserts a stage with a random eight-character name directly in the tenant database;
            // RETURNING gives back its new id.
            var stageId = Convert.ToInt64(TenantSql("insert into ellano_stages (stagename) values (@u) returning stageid", ("u", stage)));
            // Posted with the raw client, so the response of this save is not checked here.
            await client.PostAsJsonAsync("apis/v4/ellano/communications/Calls/saveCall", new { PhoneNumber = "9876511111", Subject = "Staged", StageId = stageId });

            // Calls are looked up by stage name and user id 1; a fresh stage name guarantees only
            // this call matches.
            var calls = await GetAsync(client, $"ellano/notificationrule/platform/getCallsDataByStage/StageName/{stage}/userid/1");

            Assert.Equal("9876511111", Assert.Single(calls.EnumerateArray()).GetProperty("phonenumber").GetString());
        }

        [Fact]
        public async Task ATaskIsListedOnItsRecordOnceAssignedToTheUser()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");
            var record = Guid.NewGuid().ToString();
            // A dictionary, so the same body can be posted again after TaskId and AssignedTo are
            // added to it.
            var task = new Dictionary<string, object> { ["Subject"] = "Send the quote", ["Body"] = "By Friday", ["RefId"] = "7", ["RefGuid"] = record, ["StageId"] = TasksStage("Open"), ["SeriesId"] = 1 };

            var saved = await PostAsync(client, Tasks + "savetask", task);
            // Read before the task is assigned, when the record's list is expected to be empty;
            // the route is given the record's GUID.
            var unassigned = await GetAsync(client, Tasks + "gettasksByrefid/refid/" + record);
            // Setting TaskId makes the second savetask update the same task instead of creating
            // another.
            task["TaskId"] = saved.GetProperty("TaskId").GetInt64();
            task["AssignedTo"] = 1;
            var assigned = await PostAsync(client, Tasks + "savetask", task);
            var list = await GetAsync(client, Tasks + "gettasksByrefid/refid/" + record);

            Assert.Empty(unassigned.EnumerateArray());
            // The response carries the assignee under AssignTo, not under the AssignedTo name that
            // was posted.
            Assert.Equal(1, assigned.GetProperty("AssignTo").GetInt64());
            Assert.Equal("Send the quote", Assert.Single(list.EnumerateArray()).GetProperty("Subject").GetString());
        }

        [Fact]
        public async Task TasksSavedWithoutASeriesTakeConsecutiveCodesOfTheTasksAppsSeries()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");

            // Neither task names a SeriesId, so both take their code from the tasks app's series.
            var first = (await PostAsync(client, Tasks + "savetask", new { RefId = 0, Subject = "first", StartDate = DateTime.Today })).GetProperty("Code").GetString();
            var second = (await PostAsync(client, Tasks + "savetask", new { RefId = 0, Subject = "second", StartDate = DateTime.Today })).GetProperty("Code").GetString();

            var prefix = $"TSK/{DateTime.Now.Year}/";
            Assert.StartsWith(prefix, first);
            // Codes look like TSK/<year>/NNNN with the number padded to four digits. If the first
            // is TSK/<year>/0041, the second must be TSK/<year>/0042.
            Assert.Equal(prefix + (int.Parse(first[prefix.Length..]) + 1).ToString("D4"), second);
        }

        [Fact]
        public async Task ATaskIsDeletedByItsId()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");
            var taskId = (await PostAsync(client, Tasks + "savetask", new { RefId = 0, Subject = "Cancelled call", StartDate = DateTime.Today })).GetProperty("TaskId").GetInt64();

            // The delete's own response is not checked; the table is queried instead.
            await PostAsync(client, Tasks + "deletetask/taskid/" + taskId, new { }, succeeds: false);

            // count(*) comes back as a 64-bit integer, so it is compared with 0L rather than 0.
            Assert.Equal(0L, TenantSql("select count(*) from ellanocommunications_tasks where taskid = @t", ("t", taskId)));
        }

        [Fact]
        public async Task AnApprovedTaskMovesToTheOnHoldStageOfTheTasksAppAndLeavesItsRecordsList()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");
            var onHold = TasksStage("OnHold");
            var record = Guid.NewGuid().ToString();
            // The task starts in the Open stage with an assignee, so it is listed on its record
            // before the approval.
            var saved = await PostAsync(client, Tasks + "savetask", new { Subject = "Approve the discount", RefId = "7", RefGuid = record, StageId = TasksStage("Open"), SeriesId = 1, AssignedTo = 1 });
            var listed = await GetAsync(client, Tasks + "gettasksByrefid/refid/" + record);

            // Approving with status Accepted moves the task to the OnHold stage and stores the
            // reason as its remarks.
            var approved = await PostAsync(client, Tasks + "changeapprovalstatus", new Dictionary<string, object> { ["TaskId"] = saved.GetProperty("TaskId").GetInt64(), ["Status"] = "Accepted", ["Reason"] = "Within limits" });
            var list = await GetAsync(client, Tasks + "gettasksByrefid/refid/" + record);

            // The list read before the approval held the task; the list read after it is expected
            // to be empty.
            Assert.Single(listed.EnumerateArray());
            Assert.Equal(onHold, approved.GetProperty("StageId").GetInt64());
            Assert.Equal("Within limits", approved.GetProperty("Remarks").GetString());
            Assert.Empty(list.EnumerateArray());
        }

        [Fact]
        public async Task AWhatsAppSenderIsListedWithItsProvidersUrl()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Whatsapp.Managers.WhatsappManager");
            var sender = "Sales desk " + Guid.NewGuid();
            // One statement inserts a provider and, from its returned id, a default sender with a
            // random name that the listing is later searched for.
            TenantSql("with p as (insert into ellanocommunications_whatsappproviders (providername, outgoingurl) values ('Gateway', 'http://127.0.0.1:9/send') returning providerid) " +
                "insert into ellanocommunications_whatsappsenders (sendername, apikey, isdefault, providerid) select @u, 'key-1', true, providerid from p", ("u", sender));

            var senders = await GetAsync(client, "ellano/communications/whatsapp/GetWhatsAppSenders");

            var listed = senders.EnumerateArray().Single(s => s.GetProperty("SenderName").GetString() == sender);
            // The provider's outgoing URL is returned on the sender's entry as OutGoingUrl.
            Assert.Equal("http://127.0.0.1:9/send", listed.GetProperty("OutGoingUrl").GetString());
        }

        [Fact]
        public async Task ARuleOnCreatedTasksSendsTheTasksValuesByWhatsAppToTheSendersUrl()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            // Binding port 0 lets the OS choose a free port; the probe is stopped right away so
            // that the HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The wait for a request starts before the rule exists, so a request arriving early is
            // still caught.
            var received = listener.GetContextAsync();
            // A sender at the listener, a template (of a provider of its own: no WhatsApp template provider is written), and the recipients a report on the task gives.
            var ids = ((string)TenantSql("with p as (insert into ellanocommunications_whatsappproviders (providername, outgoingurl) values ('Gateway', @url) returning providerid), " +
                "s as (insert into ellanocommunications_whatsappsenders (sendername, apikey, providerid) select @c, 'key-' || @c, providerid from p returning senderid), " +
                "g as (insert into galmeliocommunications_templateproviders (templateprovidername) values ('WhatsApp') returning templateproviderid), " +
                "t as (insert into galmeliocommunications_templates (templatename, templateproviderid, tenantid) select 'task_' || @c, templateproviderid, @t from g returning templateid), " +
                "r as (insert into ellanoanalytics_reports (reportname, reportquery, statusid) values (@c, @q, 1) returning reportid) " +
                "select s.senderid || ' ' || t.templateid || ' ' || r.reportid from s, t, r",
                ("url", url), ("c", code), ("t", Convert.ToInt64(Sql(CommonDb, "select min(tenantid) from ellanocommon_tenants"))),
                ("q", "select versionguid, tenantid, '919800000001' as phonenumber, '' as emailaddress from ellanocommunications_tasks"))).Split(' ');
            // The action points at the sender (BString11), the template (String1) and the report,
            // and names the report's phonenumber column as the external recipients. The returned
            // value is the action's id, checked against the stored record at the end.
            var action = await AutomationTests.SaveRuleOnCreatedTasksAsync(_program, code, "Send WhatsApp", new()
            {
                ["BString11"] = ids[0], ["String1"] = ids[1], ["ExternalReportId"] = long.Parse(ids[2]), ["String6"] = "subject",
                ["RecipientsData"] = new { UserRecipients = "", RoleRecipients = "", ExternalRecipients = "phonenumber" },
            });
            var client = await _program.RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");

            // Saving a task fires the rule on created tasks.
            await PostAsync(client, Tasks + "savetask", new { RefId = 0, SeriesId = -1, Subject = "Fire " + code, StartDate = DateTime.Today });

            // Waits up to 20 seconds for the listener; on timeout the failure message names the
            // URL that was never called.
            Assert.True(await Task.WhenAny(received, Task.Delay(20000)) == received, "no message reached " + url);
            var context = await received;
            // The request body is read before the response is closed.
            var message = JsonDocument.Parse(await new StreamReader(context.Request.InputStream).ReadToEndAsync()).RootElement;
            context.Response.Close();
            // The provider call is authorised with the sender's API key under the Basic scheme.
            Assert.Equal("Basic key-" + code, context.Request.Headers["Authorization"]);
            Assert.Equal("919800000001", message.GetProperty("phoneNumber").GetString());
            Assert.Equal("task_" + code, message.GetProperty("template").GetProperty("name").GetString());
            // The template's single body value is the task's subject, the field the action names
            // as "subject".
            Assert.Equal("Fire " + code, Assert.Single(message.GetProperty("template").GetProperty("bodyValues").EnumerateArray()).GetString());
            // The message's record, stored as Sent before the call and then marked delivered.
            var records = new MongoClient(ProgramFixture.Mongo).GetDatabase(TenantDb()).GetCollection<BsonDocument>("ellanocommunications_whatsappreminders");
            var filter = Builders<BsonDocument>.Filter.Eq("template.name", "task_" + code) & Builders<BsonDocument>.Filter.Eq("DeliveryStatus", "Success");
            // Polls up to 50 times, 100 ms apart, until a record for this template shows
            // DeliveryStatus Success.
            for (var i = 0; i < 50 && await records.CountDocumentsAsync(filter) == 0; i++) await Task.Delay(100);
            // SingleAsync requires exactly one such record, and its RuleActionId must be the
            // action the rule created.
            Assert.Equal(action, (await records.Find(filter).SingleAsync())["RuleActionId"].ToInt64());
        }
    }
}
