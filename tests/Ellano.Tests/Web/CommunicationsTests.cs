using System.Net.Http.Json;
using System.Text.Json;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Comments (034 CommentManager), call logs (002 CallManager) and tasks (014 TaskManager) on a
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

        /// <summary>A stage row in the template tenant's database (calls and tasks list only staged rows).</summary>
        private static long NewStage()
        {
            using var common = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, ProgramFixture.CommonDb));
            common.Open();
            using var tenant = new NpgsqlCommand("select rdbconstr from ellanocommon_tenants order by tenantid limit 1", common);
            var database = new NpgsqlConnectionStringBuilder((string)tenant.ExecuteScalar()).Database;
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, database));
            connection.Open();
            using var insert = new NpgsqlCommand("insert into ellano_stages (stagename) values (@name) returning stageid", connection);
            insert.Parameters.AddWithValue("name", "Open");
            return Convert.ToInt64(insert.ExecuteScalar());
        }

        /// <summary>The tasks app's stage of status "OnHold" (where an approval moves a task), made once.</summary>
        private static long OnHoldStage()
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, PlatformUtilityTests.TenantDb()));
            connection.Open();
            using var command = new NpgsqlCommand("with s as (insert into ellano_stagestatus (stagestatusname) select 'OnHold' where not exists " +
                "(select 1 from ellano_stages where installedappid = @a) returning stagestatusid), g as (insert into ellano_stages (stagename, installedappid, stagestatusid, stageindex, statusid) " +
                "select 'On Hold', @a, stagestatusid, 1, 1 from s returning stageid) select stageid from g union all select stageid from ellano_stages where installedappid = @a", connection);
            command.Parameters.AddWithValue("a", PlatformUtilityTests.TasksApp());
            return Convert.ToInt64(command.ExecuteScalar());
        }

        [Fact]
        public async Task ACommentIsAddedAndListedOnItsRecord()
        {
            var client = await RefreshedAsync("Ellano.Platform.Comments.Managers.CommentManager");
            var record = Guid.NewGuid().ToString();

            var saved = Result(await Json(await client.PostAsJsonAsync(Comments + "savecomment", new { CommentSubject = "Visit", CommentBody = "Met the buyer", RefGuId = record, RefId = 7, CommentTypeId = 1 })));
            var list = Result(await Json(await client.GetAsync(Comments + "getmycommentsbyguid/refGuid/" + record)));

            var comment = Assert.Single(list.EnumerateArray());
            Assert.Equal(saved.GetProperty("CommentId").GetInt64(), comment.GetProperty("CommentId").GetInt64());
            Assert.Equal("Met the buyer", comment.GetProperty("CommentBody").GetString());
            Assert.Equal("Commented", comment.GetProperty("Action").GetString());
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
        public async Task AnApprovedTaskMovesToTheOnHoldStageOfTheTasksApp()
        {
            var client = await RefreshedAsync("Ellano.Platform.Communications.Managers.TaskManager");
            var onHold = OnHoldStage();
            var saved = Result(await Json(await client.PostAsJsonAsync(Tasks + "savetask", new { Subject = "Approve the discount", RefId = "7", RefGuid = Guid.NewGuid().ToString(), StageId = NewStage(), SeriesId = 1 })));

            var approved = Result(await Json(await client.PostAsJsonAsync(Tasks + "changeapprovalstatus", new Dictionary<string, object> { ["TaskId"] = saved.GetProperty("TaskId").GetInt64(), ["Status"] = "Accepted", ["Reason"] = "Within limits" })));

            Assert.Equal(onHold, approved.GetProperty("StageId").GetInt64());
            Assert.Equal("Within limits", approved.GetProperty("Remarks").GetString());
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
    }
}
