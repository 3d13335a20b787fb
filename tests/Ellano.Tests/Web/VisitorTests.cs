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

        private const string SaveForm = "apis/v4/ellano/platform/forms/savedynform/";

        private async Task<HttpClient> FormClientAsync()
        {
            var client = await ClientAsync();
            await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString("Ellano.Platform.Forms.Managers.FormManager, Ellano.Web.Server"), null);
            return client;
        }

        /// <summary>
        /// A form on galmeliocrm_visitors of a new installed app (with its CheckIn, CheckOut and Pre-Invite
        /// stages): the fields given (name, doc property or null for a form-only field) and the action
        /// providers given (controller class, 1 pre / 2 post). Returns the form's and the app's ids.
        /// </summary>
        private static (long FormId, long AppId) SeedForm((string Field, string Column)[] fields, params (string Class, int Type)[] providers)
        {
            var row = (string)TenantSql(
                "with a as (insert into ellano_installedapps (apptitle, statusid) values ('Visitors', 1) returning installedappid), " +
                "ss as (insert into ellano_stagestatus (stagestatusname, refstatusid) values ('CheckIn', 1), ('CheckOut', 2), ('Pre-Invite', 1) returning stagestatusid, stagestatusname), " +
                "s as (insert into ellano_stages (stagename, stagestatusid, installedappid, isdefault, statusid) select stagestatusname, stagestatusid, installedappid, stagestatusname = 'CheckIn', 1 from ss, a), " +
                "d as (insert into ellanoforms_doctypes (doctypename, doctypetablename, primarykeycolumn, isidentity) values ('galmeliocrm_visitors', 'galmeliocrm_visitors', 'visitorid', true) returning doctypeid), " +
                "ad as (insert into ellano_appdoctypes (installedappid, doctypeid, \"index\", isdefault) select installedappid, doctypeid, 1, true from a, d), " +
                "t as (select datatypeid, datatypeuniqueid from ellanoforms_datatypes where datatypename in ('NUMBER', 'String')), " +
                "p as (insert into ellanoforms_docproperties (doctypeid, docpropertyname, propcolumnname, datatypeid) select doctypeid, c, c, datatypeid from d, unnest(@c) c " +
                "join t on t.datatypeuniqueid = case when c in ('fullname', 'mobilenumber') then 'System.String' else 'System.Int64' end where c is not null returning docpropertyid, docpropertyname), " +
                "f as (insert into ellanoforms_forms (formname, doctypeid, forminstalledappid) select 'Visitor', doctypeid, installedappid from d, a returning formid), " +
                "sec as (insert into ellanoforms_sections (formid, sectionname) select formid, 'Visitor' from f returning sectionid), " +
                "ctl as (insert into ellanoforms_controls (controlname) values ('TextBox') returning controlid), " +
                "fp as (insert into ellanoforms_formproperties (docpropertyid, formid, controlid, sectionid, doctypeid, formpropertyname, labelname, rowindex) " +
                "select coalesce(p.docpropertyid, 0), formid, controlid, sectionid, case when p.docpropertyid is null then 0 else d.doctypeid end, n, n, i " +
                "from f, sec, ctl, d, unnest(@n, @c) with ordinality x(n, c, i) left join p on p.docpropertyname = x.c), " +
                "ap as (insert into ellano_actionproviders (actionname, controllerclass, actiontype) select cls, cls, typ from unnest(@pc, @pt) y(cls, typ) returning actionproviderid), " +
                "fap as (insert into ellanoforms_formactionproviders (formid, actionproviderid, isactive) select formid, actionproviderid, true from f, ap) " +
                "select formid || ',' || installedappid from f, a",
                ("n", fields.Select(f => f.Field).ToArray()), ("c", fields.Select(f => f.Column).ToArray()),
                ("pc", providers.Select(p => p.Class).ToArray()), ("pt", providers.Select(p => p.Type).ToArray()));
            var parts = row.Split(',');
            return (long.Parse(parts[0]), long.Parse(parts[1]));
        }

        private const string Providers = "Galmelio.CRM.Visitors.ActionProviders.";

        /// <summary>The visitor form: its key, name, number, type (saved as visitortype), app, host and the form-only isverified.</summary>
        private static readonly (string, string)[] VisitorFields =
            { ("visitorid", "visitorid"), ("fullname", "fullname"), ("mobilenumber", "mobilenumber"), ("visitortypeid", "visitortype"), ("installedappid", "installedappid"), ("employeeid", "employeeid"), ("isverified", null) };

        private static object VisitorOf(string mobile, string column) => TenantSql(
            $"select {column} from galmeliocrm_visitors v left join ellano_stages s on s.stageid = v.stageid left join ellano_stagestatus ss on ss.stagestatusid = s.stagestatusid where mobilenumber = @m", ("m", mobile));

        [Fact]
        public async Task AVerifiedWalkInSavedThroughTheVisitorFormIsCheckedInAndBecomesAContact()
        {
            var client = await FormClientAsync();
            var (formId, appId) = SeedForm(VisitorFields, (Providers + "Visitorphoneverifypreaction", 1), (Providers + "VisitorStageChangeAndUpDateContacts", 2));
            var mobile = Mobile();

            var host = TenantSql("insert into galmeliocrm_employees (firstname, lastname) values ('Ann', 'Lee') returning employeeid");

            var saved = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { visitorid = 0, fullname = "Eve Ray", mobilenumber = mobile, visitortypeid = 1, isverified = "true", installedappid = appId, employeeid = host }));

            var found = Result(await Json(await client.GetAsync(Visitors + "getinstallappid/visitorid/" + saved.GetProperty("result"))));

            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            Assert.Equal(("Eve Ray", "AnnLee", appId), (found.GetProperty("FullName").GetString(), found.GetProperty("HostName").GetString(), found.GetProperty("Installedappid").GetInt64()));
            Assert.Equal("CheckIn", VisitorOf(mobile, "ss.stagestatusname"));
            Assert.Equal("Eve Ray", TenantSql("select contactname from galmeliocrm_contacts where contactid = @c", ("c", VisitorOf(mobile, "v.contactid"))));
        }

        [Fact]
        public async Task AnUnverifiedWalkInIsRefusedButAPreInviteIsSavedAsPreInvitedWithoutAContact()
        {
            var client = await FormClientAsync();
            var (formId, appId) = SeedForm(VisitorFields, (Providers + "Visitorphoneverifypreaction", 1), (Providers + "VisitorStageChangeAndUpDateContacts", 2));
            var (walkIn, preInvite) = (Mobile(), Mobile());

            var refused = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { visitorid = 0, fullname = "Eve Ray", mobilenumber = walkIn, visitortypeid = 1, isverified = "false", installedappid = appId }));
            var saved = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { visitorid = 0, fullname = "Flo Sun", mobilenumber = preInvite, visitortypeid = 2, isverified = "false", installedappid = appId }));

            Assert.Equal(("Please Verify Mobile Number", null), (refused.GetProperty("message").GetString(), VisitorOf(walkIn, "v.visitorid")));
            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            Assert.Equal(("Pre-Invite", 0L), (VisitorOf(preInvite, "ss.stagestatusname"), VisitorOf(preInvite, "v.contactid")));
        }

        [Fact]
        public async Task FeedbackThroughItsFormChecksAKnownVisitorOutWithTheRating()
        {
            var client = await FormClientAsync();
            var (formId, appId) = SeedForm(new[] { ("uniqueid", (string)null), ("feedbackrating", null) }, (Providers + "FeedBackPostActionProvider", 2));
            var code = Code();
            var id = SeedVisitor(code, Mobile());
            TenantSql("update galmeliocrm_visitors set installedappid = @a where visitorid = @v", ("a", appId), ("v", id));

            var saved = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { uniqueid = code, feedbackrating = "{\"Comments\":\"Fine\",\"Rating\":\"4\"}" }));
            var unknown = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { uniqueid = "NOPE", feedbackrating = "{\"Comments\":\"Odd\"}" }));

            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            Assert.Equal("CheckOut", TenantSql("select ss.stagestatusname from galmeliocrm_visitors v join ellano_stages s on s.stageid = v.stageid join ellano_stagestatus ss on ss.stagestatusid = s.stagestatusid where visitorid = @v", ("v", id)));
            Assert.Equal("Fine 4", TenantSql("select comments || ' ' || rating from galmeliocrm_visitorcheckout where visitorid = @v", ("v", id)));
            Assert.True(unknown.GetProperty("status").GetInt32() == 0, unknown.ToString());
            Assert.Equal(0L, TenantSql("select count(*) from galmeliocrm_visitorcheckout where comments = 'Odd'"));
        }

        [Fact]
        public async Task BeenHereThroughItsFormRecordsTheVisitorsAgreementOnly()
        {
            var client = await FormClientAsync();
            var (formId, _) = SeedForm(new[] { ("mobilenumber", (string)null) }, (Providers + "UpdateVisitorBeenHerePreAction", 1));
            var id = SeedVisitor(Code(), Mobile());
            var visitors = TenantSql("select count(*) from galmeliocrm_visitors");

            var saved = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { mobilenumber = id.ToString() }));

            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            Assert.Equal((true, visitors), (TenantSql("select agreement from galmeliocrm_visitors where visitorid = @v", ("v", id)), TenantSql("select count(*) from galmeliocrm_visitors")));
        }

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
        public async Task CheckMobileNumberPassesANewNumberAndRefusesAVisitorsNumber()
        {
            var client = await ClientAsync();
            var known = Mobile();
            SeedVisitor(Code(), known);

            var fresh = await Json(await client.PostAsync(Visitors + "checkmobilenumber/mobilenumber/" + Mobile() + "/emailid/none", null));
            var taken = await Json(await client.PostAsync(Visitors + "checkmobilenumber/mobilenumber/" + known + "/emailid/none", null));

            Assert.True(fresh.GetProperty("status").GetInt32() == 0, fresh.ToString());
            Assert.Equal((2, "Mobile Number And Email Id Alredy Exit"), (taken.GetProperty("status").GetInt32(), taken.GetProperty("message").GetString()));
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
