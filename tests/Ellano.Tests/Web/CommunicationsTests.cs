using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using MongoDB.Bson;
using MongoDB.Driver;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Comments (034 CommentManager), call logs (002 CallManager), tasks (014 TaskManager) and WhatsApp (005) on a
    /// record, through the generic route.
    /// </summary>
    [Collection("Program")]
    public class CommunicationsTests
    {
        private const string Comments = "apis/v4/ellano/platform/communications/";
        private const string Tasks = "apis/v4/ellano/communications/tasks/";
        private readonly ProgramFixture _program;

        public CommunicationsTests(ProgramFixture program) => _program = program;

        private static async Task<JsonElement> Json(HttpResponseMessage response)
            => JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

        private static JsonElement Result(JsonElement response)
        {
            Assert.True(response.GetProperty("status").GetInt32() == 0, response.ToString());
            return JsonDocument.Parse(response.GetProperty("result").GetString()).RootElement;
        }

        private async Task<HttpClient> RefreshedAsync(string manager)
        {
            var client = await _program.LoginAsAdminAsync();
            await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString(manager + ", Ellano.Web.Server"), null);
            return client;
        }

        /// <summary>A stage row, of an open status, in the template tenant's database (calls and tasks list only staged rows).</summary>
        private static long NewStage()
        {
            using var common = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, ProgramFixture.CommonDb));
            common.Open();
            using var tenant = new NpgsqlCommand("select rdbconstr from ellanocommon_tenants order by tenantid limit 1", common);
            var database = new NpgsqlConnectionStringBuilder((string)tenant.ExecuteScalar()).Database;
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, database));
            connection.Open();
            using var insert = new NpgsqlCommand("with s as (insert into ellano_stagestatus (stagestatusname, refstatusid) values (@name, 1) returning stagestatusid) " +
                "insert into ellano_stages (stagename, stagestatusid) select @name, stagestatusid from s returning stageid", connection);
            insert.Parameters.AddWithValue("name", "Open");
            return Convert.ToInt64(insert.ExecuteScalar());
        }

        /// <summary>The stage of status "OnHold" of the tasks app (seeded in every tenant), where an approval moves a task.</summary>
        private static long OnHoldStage() => Convert.ToInt64(ProgramFixture.Sql(PlatformUtilityTests.TenantDb(), "select s.stageid from ellano_stages s " +
            "join ellano_stagestatus ss on ss.stagestatusid = s.stagestatusid join ellano_installedapps a on a.installedappid = s.installedappid " +
            "where ss.stagestatusname = 'OnHold' and a.uniqueid = @u", "Galmelio_Extension_Communication_Tasks_App_Tasks"));

        [Fact]
        public async Task ACommentIsAddedListedOnItsRecordAndDeleted()
        {
            var client = await RefreshedAsync("Ellano.Platform.Comments.Managers.CommentManager");
            var record = Guid.NewGuid().ToString();

            var saved = Result(await Json(await client.PostAsJsonAsync(Comments + "savecomment", new { CommentSubject = "Visit", CommentBody = "Met the buyer", RefGuId = record, RefId = 7, CommentTypeId = 1 })));
            var list = Result(await Json(await client.GetAsync(Comments + "getmycommentsbyguid/refGuid/" + record)));

            var comment = Assert.Single(list.EnumerateArray());
            Assert.Equal(saved.GetProperty("CommentId").GetInt64(), comment.GetProperty("CommentId").GetInt64());
            Assert.Equal("Met the buyer", comment.GetProperty("CommentBody").GetString());
            Assert.Equal("Commented", comment.GetProperty("Action").GetString());
            var deleted = await Json(await client.PostAsJsonAsync(Comments + "deletecomment/commentid/" + comment.GetProperty("CommentId").GetInt64(), new { }));
            Assert.True(deleted.GetProperty("status").GetInt32() == 0, deleted.ToString());
            Assert.Empty(Result(await Json(await client.GetAsync(Comments + "getmycommentsbyguid/refGuid/" + record))).EnumerateArray());
        }

        [Fact]
        public async Task ACommentWithoutSubjectOrBodyIsRefused()
        {
            var client = await RefreshedAsync("Ellano.Platform.Comments.Managers.CommentManager");

            var saved = await Json(await client.PostAsJsonAsync(Comments + "savecomment", new { RefGuId = Guid.NewGuid().ToString() }));

            Assert.Equal(2, saved.GetProperty("status").GetInt32());
        }

        [Fact]
        public async Task ACallIsLogged()
        {
            var client = await RefreshedAsync("Ellano.Platform.Communications.Managers.CallManager");
            var stage = NewStage();

            var call = Result(await Json(await client.PostAsJsonAsync("apis/v4/ellano/communications/Calls/saveCall", new { PhoneNumber = "9876543210", Subject = "Quote", StageId = stage })));

            Assert.True(call.GetProperty("CallId").GetInt64() > 0);
            Assert.Equal("9876543210", call.GetProperty("PhoneNumber").GetString());
            Assert.Equal(2, call.GetProperty("CallType").GetInt32());
        }

        [Fact]
        public async Task ACallWithoutAStageIsSavedAndAnswered()
        {
            var client = await RefreshedAsync("Ellano.Platform.Communications.Managers.CallManager");

            var call = Result(await Json(await client.PostAsJsonAsync("apis/v4/ellano/communications/Calls/saveCall", new { PhoneNumber = "9876500000", Subject = "Unstaged" })));

            Assert.True(call.GetProperty("CallId").GetInt64() > 0);
            Assert.Equal("Unstaged", call.GetProperty("Subject").GetString());
        }

        [Fact]
        public async Task ACallIsListedByItsStageForItsCaller()
        {
            var client = await RefreshedAsync("Ellano.Platform.Communications.Managers.CallManager");
            var stage = Guid.NewGuid().ToString("N")[..8];
            var stageId = Convert.ToInt64(ProgramFixture.Sql(PlatformUtilityTests.TenantDb(), "insert into ellano_stages (stagename) values (@u) returning stageid", stage));
            await client.PostAsJsonAsync("apis/v4/ellano/communications/Calls/saveCall", new { PhoneNumber = "9876511111", Subject = "Staged", StageId = stageId });

            var calls = Result(await Json(await client.GetAsync($"apis/v4/ellano/notificationrule/platform/getCallsDataByStage/StageName/{stage}/userid/1")));

            Assert.Equal("9876511111", Assert.Single(calls.EnumerateArray()).GetProperty("phonenumber").GetString());
        }

        [Fact]
        public async Task ATaskIsListedOnItsRecordOnceAssignedToTheUser()
        {
            var client = await RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");
            var record = Guid.NewGuid().ToString();
            var task = new Dictionary<string, object> { ["Subject"] = "Send the quote", ["Body"] = "By Friday", ["RefId"] = "7", ["RefGuid"] = record, ["StageId"] = NewStage(), ["SeriesId"] = 1 };

            var saved = Result(await Json(await client.PostAsJsonAsync(Tasks + "savetask", task)));
            var unassigned = Result(await Json(await client.GetAsync(Tasks + "gettasksByrefid/refid/" + record)));
            task["TaskId"] = saved.GetProperty("TaskId").GetInt64();
            task["AssignedTo"] = 1;
            var assigned = Result(await Json(await client.PostAsJsonAsync(Tasks + "savetask", task)));
            var list = Result(await Json(await client.GetAsync(Tasks + "gettasksByrefid/refid/" + record)));

            Assert.Empty(unassigned.EnumerateArray());
            Assert.Equal(1, assigned.GetProperty("AssignTo").GetInt64());
            Assert.Equal("Send the quote", Assert.Single(list.EnumerateArray()).GetProperty("Subject").GetString());
        }

        [Fact]
        public async Task TasksSavedWithoutASeriesTakeConsecutiveCodesOfTheTasksAppsSeries()
        {
            var client = await RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");

            var first = Result(await Json(await client.PostAsJsonAsync(Tasks + "savetask", new { RefId = 0, Subject = "first", StartDate = DateTime.Today }))).GetProperty("Code").GetString();
            var second = Result(await Json(await client.PostAsJsonAsync(Tasks + "savetask", new { RefId = 0, Subject = "second", StartDate = DateTime.Today }))).GetProperty("Code").GetString();

            var prefix = $"TSK/{DateTime.Now.Year}/";
            Assert.StartsWith(prefix, first);
            Assert.Equal(prefix + (int.Parse(first[prefix.Length..]) + 1).ToString("D4"), second);
        }

        [Fact]
        public async Task AnApprovedTaskMovesToTheOnHoldStageOfTheTasksAppAndLeavesItsRecordsList()
        {
            var client = await RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");
            var onHold = OnHoldStage();
            var record = Guid.NewGuid().ToString();
            var saved = Result(await Json(await client.PostAsJsonAsync(Tasks + "savetask", new { Subject = "Approve the discount", RefId = "7", RefGuid = record, StageId = NewStage(), SeriesId = 1, AssignedTo = 1 })));
            var listed = Result(await Json(await client.GetAsync(Tasks + "gettasksByrefid/refid/" + record)));

            var approved = Result(await Json(await client.PostAsJsonAsync(Tasks + "changeapprovalstatus", new Dictionary<string, object> { ["TaskId"] = saved.GetProperty("TaskId").GetInt64(), ["Status"] = "Accepted", ["Reason"] = "Within limits" })));
            var list = Result(await Json(await client.GetAsync(Tasks + "gettasksByrefid/refid/" + record)));

            Assert.Single(listed.EnumerateArray());
            Assert.Equal(onHold, approved.GetProperty("StageId").GetInt64());
            Assert.Equal("Within limits", approved.GetProperty("Remarks").GetString());
            Assert.Empty(list.EnumerateArray());
        }

        [Fact]
        public async Task AWhatsAppSenderIsListedWithItsProvidersUrl()
        {
            var client = await RefreshedAsync("Ellano.Platform.Communications.Whatsapp.Managers.WhatsappManager");
            var sender = "Sales desk " + Guid.NewGuid();
            ProgramFixture.Sql(PlatformUtilityTests.TenantDb(), "with p as (insert into ellanocommunications_whatsappproviders (providername, outgoingurl) values ('Gateway', 'http://127.0.0.1:9/send') returning providerid) " +
                "insert into ellanocommunications_whatsappsenders (sendername, apikey, isdefault, providerid) select @u, 'key-1', true, providerid from p", sender);

            var senders = Result(await Json(await client.GetAsync("apis/v4/ellano/communications/whatsapp/GetWhatsAppSenders")));

            var listed = senders.EnumerateArray().Single(s => s.GetProperty("SenderName").GetString() == sender);
            Assert.Equal("http://127.0.0.1:9/send", listed.GetProperty("OutGoingUrl").GetString());
        }

        [Fact]
        public async Task ARuleOnCreatedTasksSendsTheTasksValuesByWhatsAppToTheSendersUrl()
        {
            var code = Guid.NewGuid().ToString("N")[..6];
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var received = listener.GetContextAsync();
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, PlatformUtilityTests.TenantDb()));
            connection.Open();
            // A sender at the listener, a template, and the recipients a report on the task gives.
            using var rows = new NpgsqlCommand("with p as (insert into ellanocommunications_whatsappproviders (providername, outgoingurl) values ('Gateway', @url) returning providerid), " +
                "s as (insert into ellanocommunications_whatsappsenders (sendername, apikey, providerid) select @c, 'key-' || @c, providerid from p returning senderid), " +
                "g as (insert into galmeliocommunications_templateproviders (templateprovidername) values ('WhatsApp') returning templateproviderid), " +
                "t as (insert into galmeliocommunications_templates (templatename, templateproviderid, tenantid) select 'task_' || @c, templateproviderid, @t from g returning templateid), " +
                "r as (insert into ellanoanalytics_reports (reportname, reportquery, statusid) values (@c, @q, 1) returning reportid) " +
                "select s.senderid || ' ' || t.templateid || ' ' || r.reportid from s, t, r", connection);
            rows.Parameters.AddWithValue("url", url);
            rows.Parameters.AddWithValue("c", code);
            rows.Parameters.AddWithValue("t", AutomationTests.TasksDocType(connection).Tenant);
            rows.Parameters.AddWithValue("q", "select versionguid, tenantid, '919800000001' as phonenumber, '' as emailaddress from ellanocommunications_tasks");
            var ids = ((string)rows.ExecuteScalar()).Split(' ');
            await AutomationTests.RefreshActionsAsync(_program);
            var action = AutomationTests.RuleOnCreatedTasks(connection, code, "Send WhatsApp", "Ellano.Platform.Communications.Providers.AutomationProviders.WhatsAppAutomationProvider",
                new() { ["bstring11"] = ids[0], ["string1"] = ids[1], ["externalreportid"] = long.Parse(ids[2]), ["string6"] = "subject" });
            using (var recipients = new NpgsqlCommand("insert into ellanoautomation_actionrecipients (ruleactionid, userrecipients, rolerecipients, externalrecipients) values (@a, '', '', 'phonenumber')", connection))
            {
                recipients.Parameters.AddWithValue("a", action);
                recipients.ExecuteNonQuery();
            }
            var client = await RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");

            await client.PostAsJsonAsync(Tasks + "savetask", new { RefId = 0, SeriesId = -1, Subject = "Fire " + code, StartDate = DateTime.Today });

            Assert.True(await Task.WhenAny(received, Task.Delay(20000)) == received, "no message reached " + url);
            var context = await received;
            var message = JsonDocument.Parse(await new StreamReader(context.Request.InputStream).ReadToEndAsync()).RootElement;
            context.Response.Close();
            Assert.Equal("Basic key-" + code, context.Request.Headers["Authorization"]);
            Assert.Equal("919800000001", message.GetProperty("phoneNumber").GetString());
            Assert.Equal("task_" + code, message.GetProperty("template").GetProperty("name").GetString());
            Assert.Equal("Fire " + code, Assert.Single(message.GetProperty("template").GetProperty("bodyValues").EnumerateArray()).GetString());
            // The message's record, stored as Sent before the call and then marked delivered.
            var records = new MongoClient(ProgramFixture.Mongo).GetDatabase(PlatformUtilityTests.TenantDb()).GetCollection<BsonDocument>("ellanocommunications_whatsappreminders");
            var filter = Builders<BsonDocument>.Filter.Eq("template.name", "task_" + code) & Builders<BsonDocument>.Filter.Eq("DeliveryStatus", "Success");
            for (var i = 0; i < 50 && await records.CountDocumentsAsync(filter) == 0; i++) await Task.Delay(100);
            Assert.Equal(action, (await records.Find(filter).SingleAsync())["RuleActionId"].ToInt64());
        }
    }
}
