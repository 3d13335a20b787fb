/*
 * Exercises the visitor endpoints over HTTP against a shared tenant database, using a client from
 * the "Program" collection fixture. Visitors are created by posting to the dynamic-form save
 * route, not by inserting rows. Tests then check both the JSON replies and the rows through
 * TenantSql. SeedVisitorAsync is the common setup: it inserts a host employee, saves a visitor
 * through the Visitor form, and can optionally check that visitor out through the feedback form.
 * Code and Mobile give each visitor a random key, and VisitorOf reads one joined column back by
 * mobile number.
 */
using System.Net.Http.Json;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// VisitorManager through the generic route (galmelio/crm/visitors), after its data APIs are
    /// refreshed, on visitors registered through the visitors app's Visitor form (seeded in every tenant).
    /// </summary>
    [Collection("Program")]
    public class VisitorTests
    {
        /// <summary>
        /// GetAsync from the fixture is handed this bare route, while direct client calls prepend
        /// "apis/v4/" themselves to read error replies.
        /// </summary>
        private const string Visitors = "galmelio/crm/visitors/";
        private readonly ProgramFixture _program;

        public VisitorTests(ProgramFixture program) => _program = program;

        /// <summary>
        /// Each test awaits this before its first call, so the visitor manager and the form manager
        /// behind the save route are refreshed first.
        /// </summary>
        private Task<HttpClient> ClientAsync() => _program.RefreshedAsync("Galmelio.CRM.Visitors.Managers.VisitorManager", "Ellano.Platform.Forms.Managers.FormManager");

        /// <summary>
        /// Unique id of the installed visitors app; Form resolves it to the installedappid that
        /// saved visitors must carry.
        /// </summary>
        private const string App = "Galmelio_Extension_CRM_CRM_App_Visitors";

        /// <summary>
        /// The target form's numeric id is appended to this route, so each form gets its own save
        /// URL.
        /// </summary>
        private const string SaveForm = "apis/v4/ellano/platform/forms/savedynform/";

        /// <summary>
        /// A verified walk-in "Bob Day" (official meeting) saved through the Visitor form, hosted by employee
        /// Ann Lee (no route makes employees); checked out through the Visitor Feedback form if asked. Returns its id.
        /// </summary>
        private static async Task<long> SeedVisitorAsync(HttpClient client, string code, string mobile, bool checkedOut = false)
        {
            var (formId, appId) = Form("Visitor");
            // Each call inserts a new host row and uses its returned id, so seeded visitors never
            // share a host; the replies join the two names without a space, giving "AnnLee".
            var host = TenantSql("insert into galmeliocrm_employees (firstname, lastname) values ('Ann', 'Lee') returning employeeid");
            var saved = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { visitorid = 0, fullname = "Bob Day", mobilenumber = mobile, visitortypeid = 1, isverified = "true", installedappid = appId, employeeid = host, code, purposeofvisit = 2 }));
            // Status 0 is the success code checked throughout; the whole reply is passed as the
            // failure message so a refusal shows its text.
            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            if (checkedOut)
                await client.PostAsJsonAsync(SaveForm + Form("VisitorFeedback").FormId, new { uniqueid = code, feedbackrating = "{\"Rating\":\"1\"}" });
            // The save reply carries the new visitor id as a JSON string, not a number, hence the
            // conversion.
            return Convert.ToInt64(saved.GetProperty("result").GetString());
        }

        /// <summary>
        /// Takes the first 8 hex digits of a fresh GUID, e.g. "V-3f2a9c1b", so codes from different
        /// tests don't clash in the shared tenant.
        /// </summary>
        private static string Code() => "V-" + Guid.NewGuid().ToString("N")[..8];

        /// <summary>
        /// The upper bound of NextInt64 is exclusive, so the result is always a 10-digit string
        /// starting with 9, e.g. "9123456789", and unlikely to match an earlier visitor.
        /// </summary>
        private static string Mobile() => "9" + Random.Shared.NextInt64(100000000, 999999999);

        /// <summary>The visitors app's form (seeded in every tenant) of the given name and the app's id.</summary>
        private static (long FormId, long AppId) Form(string name) => (Convert.ToInt64(TenantSql("select formid from ellanoforms_forms where formuniqueid = @f", ("f", "Galmelio_Extension_CRM_CRM_Form_" + name))),
            Convert.ToInt64(TenantSql("select installedappid from ellano_installedapps where uniqueid = @a", ("a", App))));

        /// <summary>
        /// The left joins keep a visitor that has no stage, giving a null name rather than no row.
        /// A mobile number with no visitor yields null, which the refusal test relies on. The
        /// column is spliced into the SQL, so callers pass literal expressions.
        /// </summary>
        private static object VisitorOf(string mobile, string column) => TenantSql(
            $"select {column} from galmeliocrm_visitors v left join ellano_stages s on s.stageid = v.stageid left join ellano_stagestatus ss on ss.stagestatusid = s.stagestatusid where mobilenumber = @m", ("m", mobile));

        [Fact]
        public async Task AVerifiedWalkInSavedThroughTheVisitorFormIsCheckedInAndBecomesAContact()
        {
            var client = await ClientAsync();
            var mobile = Mobile();

            var id = await SeedVisitorAsync(client, Code(), mobile);

            // Looks the visitor up by the id returned from the form save, and the reply includes
            // the installed app id.
            var found = await GetAsync(client, Visitors + "getinstallappid/visitorid/" + id);

            // Comparing tuples lets one assertion cover the name, the host and the app id
            // together.
            Assert.Equal(("Bob Day", "AnnLee", Form("Visitor").AppId), (found.GetProperty("FullName").GetString(), found.GetProperty("HostName").GetString(), found.GetProperty("Installedappid").GetInt64()));
            Assert.Equal("CheckIn", VisitorOf(mobile, "ss.stagestatusname"));
            // Follows the visitor's contactid to the contacts table to show that a contact was
            // created under the visitor's name.
            Assert.Equal("Bob Day", TenantSql("select contactname from galmeliocrm_contacts where contactid = @c", ("c", VisitorOf(mobile, "v.contactid"))));
        }

        [Fact]
        public async Task AnUnverifiedWalkInIsRefusedButAPreInviteIsSavedAsPreInvitedWithoutAContact()
        {
            var client = await ClientAsync();
            var (formId, appId) = Form("Visitor");
            var (walkIn, preInvite) = (Mobile(), Mobile());

            // Only the verification flag and the visitor type differ between these two posts, so
            // together they isolate the rule that refuses unverified walk-ins.
            var refused = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { visitorid = 0, fullname = "Eve Ray", mobilenumber = walkIn, visitortypeid = 1, isverified = "false", installedappid = appId }));
            var saved = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { visitorid = 0, fullname = "Flo Sun", mobilenumber = preInvite, visitortypeid = 2, isverified = "false", installedappid = appId }));

            // The refusal message comes back in the JSON, and VisitorOf returns null because no
            // visitor row was written.
            Assert.Equal(("Please Verify Mobile Number", null), (refused.GetProperty("message").GetString(), VisitorOf(walkIn, "v.visitorid")));
            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            // A pre-invite stores contactid as 0 rather than null, so the absence of a contact is
            // asserted as 0L.
            Assert.Equal(("Pre-Invite", 0L), (VisitorOf(preInvite, "ss.stagestatusname"), VisitorOf(preInvite, "v.contactid")));
        }

        [Fact]
        public async Task FeedbackThroughItsFormChecksAKnownVisitorOutWithTheRating()
        {
            var client = await ClientAsync();
            var (formId, _) = Form("VisitorFeedback");
            var code = Code();
            var id = await SeedVisitorAsync(client, code, Mobile());

            // feedbackrating is a JSON document sent as a string inside the JSON body, so its
            // quotes are escaped.
            var saved = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { uniqueid = code, feedbackrating = "{\"Comments\":\"Fine\",\"Rating\":\"4\"}" }));
            var unknown = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { uniqueid = "NOPE", feedbackrating = "{\"Comments\":\"Odd\"}" }));

            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            Assert.Equal("CheckOut", TenantSql("select ss.stagestatusname from galmeliocrm_visitors v join ellano_stages s on s.stageid = v.stageid join ellano_stagestatus ss on ss.stagestatusid = s.stagestatusid where visitorid = @v", ("v", id)));
            // The checkout row concatenates the comment and the rating, so "Fine" and "4" appear
            // as "Fine 4".
            Assert.Equal("Fine 4", TenantSql("select comments || ' ' || rating from galmeliocrm_visitorcheckout where visitorid = @v", ("v", id)));
            // An unknown code still gets status 0, so the reply alone cannot show failure. The
            // next line proves that no checkout row was written, using a comment no other test
            // sends.
            Assert.True(unknown.GetProperty("status").GetInt32() == 0, unknown.ToString());
            Assert.Equal(0L, TenantSql("select count(*) from galmeliocrm_visitorcheckout where comments = 'Odd'"));
        }

        [Fact]
        public async Task BeenHereThroughItsFormRecordsTheVisitorsAgreementOnly()
        {
            var client = await ClientAsync();
            var (formId, _) = Form("VisitorBeenHere");
            var id = await SeedVisitorAsync(client, Code(), Mobile());
            // Row count taken before the post; tests in one xUnit collection run one at a time, so
            // no other test changes it in between.
            var visitors = TenantSql("select count(*) from galmeliocrm_visitors");

            // This form's mobilenumber field carries the visitor id as a string, not a phone
            // number.
            var saved = await Json(await client.PostAsJsonAsync(SaveForm + formId, new { mobilenumber = id.ToString() }));

            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            // The agreement must be true and the count unchanged, which shows the form updates the
            // existing visitor instead of inserting one.
            Assert.Equal((true, visitors), (TenantSql("select agreement from galmeliocrm_visitors where visitorid = @v", ("v", id)), TenantSql("select count(*) from galmeliocrm_visitors")));
        }

        [Fact]
        public async Task AVisitorIsFoundByCodeWithItsHostAndStageUnlessCheckedOutOrUnknown()
        {
            var client = await ClientAsync();
            var code = Code();
            var checkedOut = Code();
            await SeedVisitorAsync(client, code, Mobile());
            await SeedVisitorAsync(client, checkedOut, Mobile(), checkedOut: true);

            var found = await GetAsync(client, Visitors + "Getprevisitors/code/" + code);
            // Checked-out and unknown codes are read as raw JSON, since GetAsync is only used for
            // successful lookups.
            var gone = await Json(await client.GetAsync("apis/v4/" + Visitors + "Getprevisitors/code/" + checkedOut));
            var unknown = await Json(await client.GetAsync("apis/v4/" + Visitors + "Getprevisitors/code/NOPE"));

            Assert.Equal(("Bob Day", "AnnLee", "Official Meeting", "CheckIn"), (found.GetProperty("FullName").GetString(), found.GetProperty("HostName").GetString(),
                found.GetProperty("PurposeOfVisitType").GetString(), found.GetProperty("StageStatusName").GetString()));
            Assert.Equal("you have been already checked out", gone.GetProperty("message").GetString());
            // The not-found code comes back as the string "404", not as a number.
            Assert.Equal("404", unknown.GetProperty("code").GetString());
        }

        [Fact]
        public async Task AVisitorIsFoundByMobileNumber()
        {
            var client = await ClientAsync();
            var mobile = Mobile();
            var id = await SeedVisitorAsync(client, Code(), mobile);

            var found = await GetAsync(client, Visitors + "visitorsbymobilenumber/mobilenumber/" + mobile);

            Assert.Equal((id, "Official Meeting"), (found.GetProperty("VisitorId").GetInt64(), found.GetProperty("PurposeOfVisitType").GetString()));
        }

        internal const string PassTemplate = "Visitor pass";

        /// <summary>
        /// The visitors' template provider, as the providers' refresh writes it in the background
        /// (Account/Refresh/templateproviders), with the pass template a user writes (no route saves templates).
        /// </summary>
        internal static async Task PassTemplateAsync(HttpClient client)
        {
            // Parameters shared by the polling query and the insert, which adds the template name
            // and text to them.
            var provider = new[] { ("s", (object)"Galmelio_Extension_CRM_CRM_TemplateProvider_Visitors"), ("a", App) };
            // The refresh writes providers in the background, so its reply says nothing about when
            // the provider row exists.
            await client.GetAsync("Account/Refresh/templateproviders");
            // min() over no rows gives DBNull, so the loop polls every 500 ms for up to 40 tries
            // (about 20 seconds) until the provider row appears.
            for (var i = 0; i < 40 && TenantSql("select min(templateproviderid) from galmeliocommunications_templateproviders where systemname = @s and appproviderid = @a", provider) is DBNull; i++)
                await Task.Delay(500);
            // Provider id and tenant id are both taken from that provider row. The text uses %28
            // and %29, which the pass test expects back as literal parentheses.
            TenantSql("insert into galmeliocommunications_templates (templatename, templateproviderid, templatetext, tenantid, statusid) " +
                "select @n, min(templateproviderid), @t, min(tenantid), 1 from galmeliocommunications_templateproviders where systemname = @s and appproviderid = @a " +
                "and not exists (select 1 from galmeliocommunications_templates where templatename = @n)",
                provider.Append(("n", PassTemplate)).Append(("t", "<p>{{fullname}} meets {{HostName}}: {{purposeofvisit}} %28{{code}}%29</p>")).ToArray());
        }

        [Fact]
        public async Task TheVisitorPassFillsTheVisitorTemplate()
        {
            var client = await ClientAsync();
            var code = Code();
            var id = await SeedVisitorAsync(client, code, Mobile());
            await PassTemplateAsync(client);

            var pass = await GetAsync(client, Visitors + "getvisitorshtml/visitorid/" + id);
            // Id 0 matches no visitor; the expected message keeps its double space exactly as the
            // reply sends it.
            var missing = await Json(await client.GetAsync("apis/v4/" + Visitors + "getvisitorshtml/visitorid/0"));

            Assert.Equal($"<p>Bob Day meets AnnLee: Official Meeting ({code})</p>", pass.GetProperty("PrintHTML").GetString());
            Assert.Equal("visitor  Not Found", missing.GetProperty("message").GetString());
        }

        [Fact]
        public async Task TheAgreementIsRecordedForAKnownVisitorOnly()
        {
            var client = await ClientAsync();
            var id = await SeedVisitorAsync(client, Code(), Mobile());

            // The agreement is sent as a route with no request body.
            var agreed = await Json(await client.PostAsync("apis/v4/" + Visitors + "visitoragreement/visitorid/" + id, null));
            var unknown = await Json(await client.PostAsync("apis/v4/" + Visitors + "visitoragreement/visitorid/0", null));

            Assert.True(agreed.GetProperty("status").GetInt32() == 0, agreed.ToString());
            Assert.Equal(true, TenantSql("select agreement from galmeliocrm_visitors where visitorid = @v", ("v", id)));
            // This not-found message differs in capitalisation from the pass route's, and each is
            // matched exactly.
            Assert.Equal("Visitor Not Found", unknown.GetProperty("message").GetString());
        }

        [Fact]
        public async Task CheckMobileNumberPassesANewNumberAndRefusesAVisitorsNumber()
        {
            var client = await ClientAsync();
            var known = Mobile();
            await SeedVisitorAsync(client, Code(), known);

            // "none" fills the email segment that the route requires.
            var fresh = await Json(await client.PostAsync("apis/v4/" + Visitors + "checkmobilenumber/mobilenumber/" + Mobile() + "/emailid/none", null));
            var taken = await Json(await client.PostAsync("apis/v4/" + Visitors + "checkmobilenumber/mobilenumber/" + known + "/emailid/none", null));

            Assert.True(fresh.GetProperty("status").GetInt32() == 0, fresh.ToString());
            // A taken number returns status 2 with this exact message text, spelling included.
            Assert.Equal((2, "Mobile Number And Email Id Alredy Exit"), (taken.GetProperty("status").GetInt32(), taken.GetProperty("message").GetString()));
        }

        [Fact]
        public async Task ACapturedImageBecomesTheVisitorsPhoto()
        {
            var client = await ClientAsync();
            var id = await SeedVisitorAsync(client, Code(), Mobile());

            // visitorid is sent as a string, and the image path is stored verbatim as the photo
            // URL.
            var saved = await Json(await client.PostAsJsonAsync("apis/v4/" + Visitors + "SaveVisitorImage", new { visitorid = id.ToString(), image = "files/bob.png" }));

            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            Assert.Equal("files/bob.png", TenantSql("select photourl from galmeliocrm_visitors where visitorid = @v", ("v", id)));
        }
    }
}
