/*
 * Exercises tenant registration, login, tenant lookup and the admin's domain and setting routes
 * end to end, through HTTP calls against the shared ProgramFixture, with direct SQL and
 * document-store reads and writes to set up data and check what was stored. Most tests start with
 * RegisterTenantAsync, which copies the lowest-numbered tenant into a new one and returns the
 * owner's e-mail, then log that owner in with the shared Password constant. The setting tests
 * share SettingTypeAsync, which returns admin-bound Post and Option delegates plus a freshly saved
 * setting type. Unique names come from eight hex characters of a new Guid, so tests can repeat
 * against the same databases.
 */
using System.Net.Http.Json;
using System.Text.Json;
using MongoDB.Bson;
using MongoDB.Driver;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Tenants through AccountController: a tenant registered from the template tenant gets its
    /// own database and its owner logs in to it.
    /// </summary>
    [Collection("Program")]
    public class TenantTests
    {
        /// <summary>
        /// Every registered owner gets this password, so LoginAsync later succeeds only if
        /// registration stored it unchanged.
        /// </summary>
        private const string Password = "Ellano@Owner1";
        private readonly ProgramFixture _program;

        /// <summary>
        /// The fixture is injected by xunit's collection fixture mechanism, so every class in the
        /// "Program" collection shares one instance and these classes don't run in parallel with
        /// each other.
        /// </summary>
        public TenantTests(ProgramFixture program) => _program = program;

        /// <summary>POST Account/RegisterTenant copying the template tenant; returns the owner's e-mail.</summary>
        internal static async Task<string> RegisterTenantAsync(ProgramFixture program)
        {
            // Eight hex characters from a Guid keep each owner's e-mail distinct across tests and
            // runs.
            var email = "o" + Guid.NewGuid().ToString("N")[..8] + "@tenant.example";
            // The contact number is "9" followed by a value from 100000000 to 999999998 (the upper
            // bound is exclusive), so it always has ten digits. IndustryTenantId is the lowest
            // tenant id in the common database, and that tenant serves as the template.
            var response = await program.Anonymous().PostAsJsonAsync("Account/RegisterTenant", new
            {
                UserName = "", Password, ContactNumber = "9" + Random.Shared.NextInt64(100000000, 999999999), TenantId = 0,
                FirstName = "Tenant", LastName = "Owner", Email = email, TenantName = "Tenant " + email,
                IndustryTenantId = Convert.ToInt64(Sql(CommonDb, "select min(tenantid) from ellanocommon_tenants")), IsDefaultData = true,
            });
            var body = await response.Content.ReadAsStringAsync();
            // Passing the raw body as the assertion message shows the server's answer when status
            // isn't 0.
            Assert.True(JsonDocument.Parse(body).RootElement.GetProperty("status").GetInt32() == 0, body);
            return email;
        }

        [Fact]
        public async Task ARegisteredTenantGetsItsDatabaseWithWidgetLayoutsAndItsOwnerLogsIn()
        {
            // A contact the template tenant lacks: its registration fails inside a transaction there,
            // which must not keep the template from being copied.
            var failed = await _program.Anonymous().PostAsJsonAsync("account/contactregister", new { UserName = Guid.NewGuid().ToString("N"), Email = "nobody@tenant.example", Password, TenantId = 1 });
            // Only a non-success HTTP code is required here; the template copy that follows is
            // what the test really checks.
            Assert.False(failed.IsSuccessStatusCode);

            var email = await RegisterTenantAsync(_program);

            // Logging in with the registration password confirms the owner's credentials were
            // written.
            var client = await _program.LoginAsync(email, Password);

            // The chain users → usertenants → tenants is joined on username = ellanoid and
            // filtered by the bound @v e-mail, which yields the new owner's tenant id.
            var tenantId = Convert.ToInt64(Sql(CommonDb, "select t.tenantid from ellanocommon_tenants t join ellanocommon_usertenants ut on ut.tenantid = t.tenantid " +
                "join ellanocommon_users u on u.username = ut.ellanoid where u.email = @v", ("v", email)));
            var session = await client.GetFromJsonAsync<JsonElement>("Account/GetMySessions");
            // The first session after login must be on the new tenant, not on the template.
            Assert.Equal(tenantId, session[0].GetProperty("tenantId").GetInt64());
            // A nonzero widget-layout count in the new tenant's own database shows the template's
            // data was copied into it.
            Assert.NotEqual(0L, Convert.ToInt64(Sql(TenantDb(tenantId), "select count(*) from ellano_widgetlayouts")));
        }

        [Fact]
        public async Task ANewTenantsAnonymousUserHasNoPasswordMadeFromItsShortCode()
        {
            var email = await RegisterTenantAsync(_program);
            // The short code is read through the same join used for the tenant id.
            var shortCode = (string)Sql(CommonDb, "select t.shortcode from ellanocommon_tenants t join ellanocommon_usertenants ut on ut.tenantid = t.tenantid " +
                "join ellanocommon_users u on u.username = ut.ellanoid where u.email = @v", ("v", email));

            // Both the user name and the password are built from the short code, to check that
            // such a derived password doesn't log in.
            var login = await _program.Anonymous().PostAsJsonAsync("Account/ValidateAndLogin", new { UserName = "anonymoususer_" + shortCode + "@galmelio.com", Password = "Anonymoususer@123" + shortCode });

            // Any status except 1 passes, because the test name treats 1 as an accepted login.
            Assert.NotEqual(1, (await Json(login)).GetProperty("status").GetInt32());
        }

        [Fact]
        public async Task TryingNowTakesAnAllocatedEmptyTenantForItsNewOwner()
        {
            var owner = await RegisterTenantAsync(_program);
            // The freshly registered owner has a single usertenants row, so this yields that
            // owner's tenant.
            var tenantId = Convert.ToInt64(Sql(CommonDb, "select ut.tenantid from ellanocommon_usertenants ut join ellanocommon_users u on u.username = ut.ellanoid where u.email = @v", ("v", owner)));
            var tenantDb = TenantDb(tenantId);
            // The pool of empty tenants made ahead of time holds this one.
            Sql(CommonDb, $"insert into ellanocommon_allocatedtenants (isallocated, issuccess, tenantname, tenantid) values (false, true, @v, {tenantId})", ("v", tenantDb));
            // A new e-mail that no user has yet, so the allocation creates a new owner.
            var email = "t" + Guid.NewGuid().ToString("N")[..8] + "@tenant.example";

            // The request carries no tenant id; the server must take it from the pool row inserted
            // above.
            var response = await _program.Anonymous().PostAsJsonAsync("Account/AllocateEmptyTenantAsync", new
            {
                Email = email, Password, FirstName = "Trying", ContactNumber = "9" + Random.Shared.NextInt64(100000000, 999999999), TenantName = "Tried " + email,
            });
            // The owner's stored phone is read so the second call repeats an existing owner's
            // e-mail and phone.
            var phone = (string)Sql(CommonDb, "select contactnumber from ellanocommon_users where email = @v", ("v", owner));
            var existing = await _program.Anonymous().PostAsJsonAsync("Account/AllocateEmptyTenantAsync", new { Email = owner, Password, ContactNumber = phone, TenantName = "Again" });
            // The pool row is deleted before any assertion runs, so a failure doesn't leave it
            // behind for other tests to allocate.
            Sql(CommonDb, $"delete from ellanocommon_allocatedtenants where tenantid = {tenantId}");

            Assert.Equal(0, (await Json(response)).GetProperty("status").GetInt32());
            // The tenant name is checked in the tenant's own database, which shows allocation
            // renamed the existing tenant rather than creating another.
            Assert.Equal("Tried " + email, Sql(tenantDb, $"select tenantname from ellano_tenants where tenantid = {tenantId}"));
            // In the tenant database the user name column holds the FirstName that was sent.
            Assert.Equal("Trying", Sql(tenantDb, "select username from ellanocmn_users where emailaddress = @v", ("v", email)));
            // A second allocation for an existing owner must be refused with a message containing
            // this text.
            Assert.Contains("Already exists", (await Json(existing)).GetProperty("message").GetString());
        }

        [Fact]
        public async Task ATenantsUserIsFoundWithItsTenantByPhoneOrEmail()
        {
            // A unique e-mail and phone mean exactly one document matches each lookup.
            var email = "f" + Guid.NewGuid().ToString("N")[..8] + "@tenant.example";
            var phone = "9" + Random.Shared.NextInt64(100000000, 999999999);
            // A tenant's user in the common document store, as UsersActionProvider saves it (SaveNsUserAsync).
            new MongoClient(ProgramFixture.Mongo).GetDatabase(ProgramFixture.CommonNsDb).GetCollection<BsonDocument>("ellanocmn_users").InsertOne(new BsonDocument
            {
                { "_id", ObjectId.GenerateNewId().ToString() }, { "PhoneNumber", phone }, { "EmailAddress", email }, { "DefaultTenantId", 1L }, { "RefId", 1L }, { "TenantName", "Test_Tenant" },
            });
            var client = _program.Anonymous();

            // The same route takes either an e-mail or a phone number as its last path segment.
            var byEmail = await client.GetFromJsonAsync<JsonElement>("Account/GetTenants/" + email);
            var byPhone = await client.GetFromJsonAsync<JsonElement>("Account/GetTenants/" + phone);
            var unknown = await client.GetFromJsonAsync<JsonElement>("Account/GetTenants/nobody@tenant.example");

            // Assert.Single fails unless exactly one tenant matches, and returns that one element
            // for the name check.
            Assert.Equal("Test_Tenant", Assert.Single(byEmail.GetProperty("result").EnumerateArray()).GetProperty("tenantName").GetString());
            Assert.Equal(email, Assert.Single(byPhone.GetProperty("result").EnumerateArray()).GetProperty("emailAddress").GetString());
            // An unknown address gives an empty result array rather than an error.
            Assert.Empty(unknown.GetProperty("result").EnumerateArray());
        }

        /// <summary>The admin's common routes (CommonManager refreshed) and a new setting type (named, or
        /// a new name), saved again with its Index: a domain setting stores its type's Index, the type's own id.</summary>
        private async Task<(Func<string, object, Task<JsonElement>> Post, Func<string, string, Task<long>> Option, string Name, long Type)> SettingTypeAsync(string name = null)
        {
            var client = await _program.LoginAsAdminAsync();
            await RefreshAsync(client, "Ellano.Platform.Common.Managers.CommonManager");
            const string common = "apis/v4/ellano/platform/common/";
            // Each delegate captures the admin client, so every caller's later saves run as the
            // admin.
            async Task<JsonElement> Post(string method, object body) => await Json(await client.PostAsJsonAsync(common + method, body));
            // The result property is a JSON string that holds an array; it is parsed again and the
            // first element's value string becomes the id, so a result of [{"value":"42"}] gives
            // 42.
            async Task<long> Option(string method, string term) => Convert.ToInt64(JsonDocument.Parse((await client.GetFromJsonAsync<JsonElement>($"{common}{method}/term/{term}/authtoken/undefined"))
                .GetProperty("result").GetString()).RootElement[0].GetProperty("value").GetString());
            // Callers that pass no name get a unique one, so the autocomplete below finds this
            // type first.
            name ??= "Logo" + Guid.NewGuid().ToString("N")[..8];
            // Saving without an id creates the type; status 0 confirms it.
            Assert.Equal(0, (await Post("savesettingtype", new { SettingTypeName = name })).GetProperty("status").GetInt32());
            // The new type's id is found by its name, taking the first match.
            var type = await Option("settingtypeautocomplete", name);
            // This save's result isn't checked; it stores the type's own id as its Index, which
            // domain settings then refer to.
            await Post("savesettingtype", new { SettingTypeId = type, SettingTypeName = name, Index = type });
            return (Post, Option, name, type);
        }

        [Fact]
        public async Task ADomainsSettingsSavedByTheAdminAreGivenToItsLoginPage()
        {
            var (Post, Option, name, type) = await SettingTypeAsync();
            // The test expects the anonymous Account/Domain call to list settings for a domain
            // saved as localhost.
            await Post("savedomain", new { DomainUrl = "localhost" });

            // The domain id is looked up by URL because savedomain's response isn't read.
            var saved = await Post("savedomainsettings", new { DomainId = await Option("domainsautocomplete", "localhost"), SettingTypeId = type, SettingValue = "logo.png" });
            var domain = await _program.Anonymous().GetFromJsonAsync<JsonElement>("Account/Domain");

            Assert.Equal(0, saved.GetProperty("status").GetInt32());
            // The type name and the value must both appear in the same entry; the property names
            // follow the route's own casing.
            Assert.Contains(domain.GetProperty("result").EnumerateArray(), d => d.GetProperty("settingtypeName").GetString() == name && d.GetProperty("settingValue").GetString() == "logo.png");
        }

        [Fact]
        public async Task ASettingTypeIsRenamedKeepingItsIndex()
        {
            var (Post, _, name, type) = await SettingTypeAsync();

            // The same id and Index are sent with only the name changed.
            var saved = await Post("savesettingtype", new { SettingTypeId = type, SettingTypeName = name + "New", Index = type });

            Assert.Equal(0, saved.GetProperty("status").GetInt32());
            // The row found under the unchanged id now carries the new name.
            Assert.Equal(name + "New", Sql(CommonDb, $"select settingtypename from ellanocommon_settingtypes where settingtypeid = {type}"));
        }

        [Fact]
        public async Task ADomainsMailSettingKeepsAColonInItsPassword()
        {
            // A fixed name, "setting", is used instead of a random one, since the mail-settings
            // lookup below must find its value through this type.
            var (Post, Option, _, type) = await SettingTypeAsync("setting");
            var domain = "mail" + Guid.NewGuid().ToString("N")[..8] + ".example";
            await Post("savedomain", new { DomainUrl = domain });
            // The value is Base64 of UTF-8 "user:password" text in which the password itself
            // contains a colon.
            await Post("savedomainsettings", new { DomainId = await Option("domainsautocomplete", domain), SettingTypeId = type,
                SettingValue = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("noreply@tenant.example:pa:ss")) });

            // The mail manager is called directly, with an identity whose AppUrl is the new
            // domain, so the settings are looked up for that domain.
            var smtp = await Ellano.Platform.Communications.Managers.IMailManager.GetDefaultMailSettings(
                Ellano.Platform.Data.SelectRequest.NewRequest(new Ellano.Security.Principal.AppIdentity("tester", 1) { AppUrl = domain }));

            // Only the text after the first colon counts as the password, so "pa:ss" must come
            // back whole.
            Assert.Equal("pa:ss", ((System.Net.NetworkCredential)smtp.Credentials).Password);
        }

        [Fact]
        public async Task SavingADomainSettingAgainWithoutItsIdUpdatesThatDomainsRowOnly()
        {
            var (Post, Option, name, type) = await SettingTypeAsync();
            // Two domains derived from the unique type name keep this test's rows apart from
            // others.
            var (one, two) = (name + "-one.example", name + "-two.example");
            await Post("savedomain", new { DomainUrl = one });
            await Post("savedomain", new { DomainUrl = two });
            var (first, second) = (await Option("domainsautocomplete", one), await Option("domainsautocomplete", two));
            await Post("savedomainsettings", new { DomainId = first, SettingTypeId = type, SettingValue = "one.png" });
            await Post("savedomainsettings", new { DomainId = second, SettingTypeId = type, SettingValue = "two.png" });

            // The third save sends no setting id, only the domain and type.
            var saved = await Post("savedomainsettings", new { DomainId = second, SettingTypeId = type, SettingValue = "new.png" });

            Assert.Equal(0, saved.GetProperty("status").GetInt32());
            // string_agg joins every row for a domain, so a duplicate row would give
            // "two.png,new.png"; each domain must end with exactly one value, and the first must
            // keep "one.png".
            Assert.Equal("one.png", Sql(CommonDb, $"select string_agg(settingvalue, ',') from ellanocommon_domainsettings where domainid = {first}"));
            Assert.Equal("new.png", Sql(CommonDb, $"select string_agg(settingvalue, ',') from ellanocommon_domainsettings where domainid = {second}"));
        }

        [Fact]
        public async Task ATenantSettingIsSavedWithItsValue()
        {
            // The returned client isn't used; the manager is called directly below.
            await _program.LoginAsAdminAsync();
            // The lowest tenant id is the template tenant used throughout these tests.
            var tenantId = Convert.ToInt64(Sql(CommonDb, "select min(tenantid) from ellanocommon_tenants"));
            var name = "Setting" + Guid.NewGuid().ToString("N")[..8];

            // ITenancyManager is resolved from the application's dependency container, and the
            // request's identity carries the target TenantId.
            var saved = await Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Tenants.Managers.ITenancyManager>().SaveSettingsAsync(
                Ellano.Platform.Data.ActionRequest.NewRequest(new Ellano.Security.Principal.AppIdentity("tester", 1) { TenantId = tenantId }),
                new Ellano.Platform.Tenants.Requests.Setting { SettingName = name, SettingValue = "blue" });

            // The returned setting and the stored row must both hold the value.
            Assert.Equal("blue", saved.Result.SettingValue);
            Assert.Equal("blue", TenantSql("select settingvalue from ellano_settings where settingname = @v", ("v", name)));
        }

        [Fact]
        public async Task AUsersDeviceIsSavedOnceByItsUniqueIdWithItsLatestToken()
        {
            var client = await _program.LoginAsAdminAsync();
            await RefreshAsync(client, "Ellano.Platform.Common.Managers.CommonManager");
            // A unique device id isolates this test's rows.
            var device = Guid.NewGuid().ToString("N");

            // The first save's response isn't checked; only the state after the second save
            // matters.
            await client.PostAsJsonAsync("apis/v4/ellano/common/platform/saveuserdevices", new { DeviceName = "Phone", DeviceUniqueId = device, Token = "first" });
            var saved = await Json(await client.PostAsJsonAsync("apis/v4/ellano/common/platform/saveuserdevices", new { DeviceName = "Phone", DeviceUniqueId = device, Token = "second" }));

            Assert.Equal(0, saved.GetProperty("status").GetInt32());
            // count(*) joined with max(token) yields "1 second" only when one row exists and it
            // carries the latest token; a duplicate would give "2 second".
            Assert.Equal("1 second", Sql(CommonDb, "select count(*) || ' ' || max(token) from ellanocommon_userdevices where deviceuniqueid = @v", ("v", device)));
            // The device row's ellanoid must be the admin's username.
            Assert.Equal(Sql(CommonDb, "select username from ellanocommon_users where email = @v", ("v", AdminUserName)), Sql(CommonDb, "select ellanoid from ellanocommon_userdevices where deviceuniqueid = @v", ("v", device)));
        }

        [Fact]
        public async Task SwitchingToSecondaryDataIsKeptOnTheUsersTenant()
        {
            var client = await _program.LoginAsAdminAsync();
            // The flag is read for the admin's row on tenant 1.
            const string flag = "select ut.secdataenabled from ellanocommon_usertenants ut join ellanocommon_users u on u.username = ut.ellanoid where u.email = @v and ut.tenantid = 1";

            var on = await client.GetFromJsonAsync<JsonElement>("Account/SwitchtoSecondary/Enable/true");
            Assert.True(on.GetProperty("result").GetProperty("secDataEnabled").GetBoolean());
            // The flag is checked in the database as well as in the response, so a change that
            // only reached the response would fail.
            Assert.True((bool)Sql(CommonDb, flag, ("v", AdminUserName)));
            var off = await client.GetFromJsonAsync<JsonElement>("Account/SwitchtoSecondary/Enable/false");

            Assert.False(off.GetProperty("result").GetProperty("secDataEnabled").GetBoolean());
            Assert.False((bool)Sql(CommonDb, flag, ("v", AdminUserName)));
        }

        [Fact]
        public async Task TheConnectedTenantsAllHaveAnAdmin()
        {
            var email = await RegisterTenantAsync(_program);
            var client = await _program.LoginAsync(email, Password);
            // The first session's tenant is the newly registered one.
            var tenantId = (await client.GetFromJsonAsync<JsonElement>("Account/GetMySessions"))[0].GetProperty("tenantId").GetInt64();

            // The registration connected the new tenant (as a child); the answer lists the connected
            // tenants whose admin session fails: none.
            Assert.Equal(1L, Sql(CommonDb, $"select count(*) from ellanocommon_connectedtenants where childtenantid = {tenantId} and isenabled = 1"));
            // An empty body means no connected tenant had a failing admin session.
            Assert.Equal("", await client.GetStringAsync("account/tenants/validatechildtenants"));
        }

        [Fact]
        public async Task TheLinesOfBusinessAreTheOrganisationTagGroupsAndTheirTags()
        {
            // A unique group name lets the assertions find this test's group among others.
            var name = "Lob" + Guid.NewGuid().ToString("N")[..8];
            // The CRM organisations' tag category, one of its groups and a tag in it, as the CRM app makes them.
            var category = Convert.ToInt64(TenantSql("insert into ellanocmn_tagcategories (categoryname, uniquekey, statusid) values ('Organizations', @v, 1) returning tagcategoryid",
                ("v", "Galmelio_Platform_Crm_Crm_TagCategory_Organizations")));
            // The group is inserted with no category; it is linked to the category only through
            // the tag below.
            var group = Convert.ToInt64(TenantSql("insert into ellanocmn_taggroups (groupname, statusid) values (@v, 1) returning taggroupid", ("v", name)));
            TenantSql($"insert into ellanocmn_tags (tagname, tagcategoryid, taggroupid, statusid) values (@v, {category}, {group}, 1)", ("v", name + "Tag"));
            var client = _program.Anonymous();

            // The route's last segment is 1 for both calls.
            var lobs = await client.GetFromJsonAsync<JsonElement>("Account/getlobs/1");
            var tags = await client.GetFromJsonAsync<JsonElement>($"Account/getchildlobs/{group}/1");

            // The returned category must be the one inserted above.
            Assert.Equal(category, lobs.GetProperty("result").GetProperty("tagCategoryId").GetInt64());
            Assert.Contains(lobs.GetProperty("result").GetProperty("taggroups").EnumerateArray(), g => g.GetProperty("groupName").GetString() == name);
            // The child-lobs call for this group must list exactly the tag inserted for it, under
            // "label".
            Assert.Equal(name + "Tag", Assert.Single(tags.GetProperty("result").EnumerateArray()).GetProperty("label").GetString());
        }

        [Fact]
        public async Task AnOwnerRegisteredIntoASecondTenantSwitchesToIt()
        {
            var email = await RegisterTenantAsync(_program);
            // ellanoId is the owner's username, the key used in usertenants rows.
            var ellanoId = (string)Sql(CommonDb, "select username from ellanocommon_users where email = @v", ("v", email));
            // The template is the lowest tenant id, the same value registration copied from.
            var template = Convert.ToInt64(Sql(CommonDb, "select min(tenantid) from ellanocommon_tenants"));
            // The owner is a contact of the template tenant (as its apps make them) and registers there.
            Contact(ellanoId, email);
            // Registering with an existing username and e-mail adds the template tenant to this
            // owner.
            var registered = await _program.Anonymous().PostAsJsonAsync("Account/RegisterUser", new { UserName = ellanoId, Email = email, TenantId = template });
            Assert.Equal(0, (await Json(registered)).GetProperty("status").GetInt32());

            var client = await _program.LoginAsync(email, Password);
            // After login the owner is on one tenant; the other tenant is found from usertenants.
            var current = (await client.GetFromJsonAsync<JsonElement>("Account/GetMySessions"))[0].GetProperty("tenantId").GetInt64();
            // The owner now has two tenants, so excluding the current one leaves the other.
            var other = Convert.ToInt64(Sql(CommonDb, $"select tenantid from ellanocommon_usertenants where ellanoid = @v and tenantid <> {current}", ("v", ellanoId)));
            var switched = await client.GetFromJsonAsync<JsonElement>($"Account/SwitchtoTenant/{other}");
            // An id 1000 above the other tenant is expected not to be connected to this owner.
            var unconnected = await client.GetFromJsonAsync<JsonElement>($"Account/SwitchtoTenant/{other + 1000}");

            Assert.Equal(other, switched.GetProperty("result").GetProperty("tenantId").GetInt64());
            Assert.Contains("Not connected", unconnected.GetProperty("message").GetString());
        }
    }
}
