using System.Net.Http.Json;
using System.Text.Json;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// 001 VisitorManager through the generic route (galmelio/crm/visitors), after its data APIs are
    /// refreshed, on visitors seeded in the template tenant's database with their host and stage.
    /// </summary>
    [Collection("Program")]
    public class VisitorTests
    {
        private const string Visitors = "apis/v4/galmelio/crm/visitors/";
        private readonly ProgramFixture _program;

        public VisitorTests(ProgramFixture program) => _program = program;

        private static async Task<JsonElement> Json(HttpResponseMessage response)
            => JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

        private async Task<HttpClient> ClientAsync()
        {
            var client = await _program.LoginAsAdminAsync();
            await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString("Galmelio.CRM.Visitors.Managers.VisitorManager, Ellano.Web.Server"), null);
            return client;
        }

        /// <summary>Runs SQL in the template tenant's database with the values given; returns the first value.</summary>
        private static object TenantSql(string sql, params (string Name, object Value)[] values)
        {
            var tenantDb = new NpgsqlConnectionStringBuilder((string)ProgramFixture.Sql(ProgramFixture.CommonDb,
                "select rdbconstr from ellanocommon_tenants order by tenantid limit 1")).Database;
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, tenantDb));
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            foreach (var (name, value) in values) command.Parameters.AddWithValue(name, value);
            return command.ExecuteScalar();
        }

        /// <summary>
        /// A visitor "Bob Day" (official meeting, Mr) hosted by employee Ann Lee, in a stage whose status
        /// has the given reference status (2: checked out). Returns its id.
        /// </summary>
        private static long SeedVisitor(string code, string mobile, int refStatusId = 1) => Convert.ToInt64(TenantSql(
            "with e as (insert into galmeliocrm_employees (firstname, lastname) values ('Ann', 'Lee') returning employeeid), " +
            "ss as (insert into ellano_stagestatus (stagestatusname, refstatusid) values (case when @r = 2 then 'CheckOut' else 'CheckIn' end, @r) returning stagestatusid), " +
            "s as (insert into ellano_stages (stagename, stagestatusid) select 'Visit', stagestatusid from ss returning stageid) " +
            "insert into galmeliocrm_visitors (fullname, mobilenumber, code, employeeid, stageid, purposeofvisit, title) " +
            "select 'Bob Day', @m, @c, employeeid, stageid, 2, 1 from e, s returning visitorid",
            ("r", refStatusId), ("m", mobile), ("c", code)));

        private static string Code() => "V-" + Guid.NewGuid().ToString("N")[..8];

        private static string Mobile() => "9" + Random.Shared.NextInt64(100000000, 999999999);

        private static JsonElement Result(JsonElement response) => JsonDocument.Parse(response.GetProperty("result").GetString()).RootElement;

        [Fact]
        public async Task AVisitorIsFoundByCodeWithItsHostAndStageUnlessCheckedOutOrUnknown()
        {
            var client = await ClientAsync();
            var code = Code();
            var checkedOut = Code();
            SeedVisitor(code, Mobile());
            SeedVisitor(checkedOut, Mobile(), 2);

            var found = Result(await Json(await client.GetAsync(Visitors + "Getprevisitors/code/" + code)));
            var gone = await Json(await client.GetAsync(Visitors + "Getprevisitors/code/" + checkedOut));
            var unknown = await Json(await client.GetAsync(Visitors + "Getprevisitors/code/NOPE"));

            Assert.Equal(("Bob Day", "AnnLee", "Official Meeting", "Mr", "CheckIn"), (found.GetProperty("FullName").GetString(), found.GetProperty("HostName").GetString(),
                found.GetProperty("PurposeOfVisitType").GetString(), found.GetProperty("TitleName").GetString(), found.GetProperty("StageStatusName").GetString()));
            Assert.Equal("you have been already checked out", gone.GetProperty("message").GetString());
            Assert.Equal("404", unknown.GetProperty("code").GetString());
        }

        [Fact]
        public async Task AVisitorIsFoundByMobileNumber()
        {
            var client = await ClientAsync();
            var mobile = Mobile();
            var id = SeedVisitor(Code(), mobile);

            var found = Result(await Json(await client.GetAsync(Visitors + "visitorsbymobilenumber/mobilenumber/" + mobile)));

            Assert.Equal((id, "Official Meeting"), (found.GetProperty("VisitorId").GetInt64(), found.GetProperty("PurposeOfVisitType").GetString()));
        }

        [Fact]
        public async Task TheVisitorPassFillsTheVisitorTemplate()
        {
            var client = await ClientAsync();
            var code = Code();
            var id = SeedVisitor(code, Mobile());
            TenantSql("insert into galmeliocommunications_templateproviders (systemname) select @s where not exists (select 1 from galmeliocommunications_templateproviders where systemname = @s); " +
                "insert into galmeliocommunications_templates (templateproviderid, templatetext) select p.templateproviderid, @t from galmeliocommunications_templateproviders p " +
                "where p.systemname = @s and not exists (select 1 from galmeliocommunications_templates t where t.templateproviderid = p.templateproviderid)",
                ("t", "<p>{{fullname}} meets {{HostName}}: {{purposeofvisit}} %28{{code}}%29</p>"), ("s", "Galmelio_Extension_CRM_CRM_TemplateProvider_Visitors"));

            var pass = Result(await Json(await client.GetAsync(Visitors + "getvisitorshtml/visitorid/" + id)));
            var missing = await Json(await client.GetAsync(Visitors + "getvisitorshtml/visitorid/0"));

            Assert.Equal($"<p>Bob Day meets AnnLee: Official Meeting ({code})</p>", pass.GetProperty("PrintHTML").GetString());
            Assert.Equal("visitor  Not Found", missing.GetProperty("message").GetString());
        }

        [Fact]
        public async Task TheAgreementIsRecordedForAKnownVisitorOnly()
        {
            var client = await ClientAsync();
            var id = SeedVisitor(Code(), Mobile());

            var agreed = await Json(await client.PostAsync(Visitors + "visitoragreement/visitorid/" + id, null));
            var unknown = await Json(await client.PostAsync(Visitors + "visitoragreement/visitorid/0", null));

            Assert.True(agreed.GetProperty("status").GetInt32() == 0, agreed.ToString());
            Assert.Equal(true, TenantSql("select agreement from galmeliocrm_visitors where visitorid = @v", ("v", id)));
            Assert.Equal("Visitor Not Found", unknown.GetProperty("message").GetString());
        }

        [Fact]
        public async Task ACapturedImageBecomesTheVisitorsPhoto()
        {
            var client = await ClientAsync();
            var id = SeedVisitor(Code(), Mobile());

            var saved = await Json(await client.PostAsJsonAsync(Visitors + "SaveVisitorImage", new { visitorid = id.ToString(), image = "files/bob.png" }));

            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            Assert.Equal("files/bob.png", TenantSql("select photourl from galmeliocrm_visitors where visitorid = @v", ("v", id)));
        }
    }
}
