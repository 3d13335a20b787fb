/*
 * Drives the account endpoints that create, list, replace and validate sessions, mostly from fresh
 * anonymous clients. Most tests get a session id or token from one endpoint and then confirm it
 * with ValidAsync, which sends it under a given authorization scheme to the validate endpoint from
 * a separate client. One test lowers the tenant session limit and resets it in finally, so later
 * logins are not held to one session.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Session upkeep and the logins without a password through AccountController: my sessions,
    /// keep-alive, anonymous, tenant-name, static-token and user-token sessions.
    /// </summary>
    [Collection("Program")]
    public class SessionTests
    {
        /// <summary>
        /// Name of the template tenant, used by the tenant-name and static-token tests.
        /// </summary>
        private const string TemplateTenant = "Test_Tenant";
        private readonly ProgramFixture _program;

        public SessionTests(ProgramFixture program) => _program = program;

        /// <summary>
        /// A new client for each check means only the given scheme and token are sent, never a
        /// session the caller already holds; the endpoint answers with a bare JSON boolean.
        /// </summary>
        private async Task<bool> ValidAsync(string scheme, string token)
        {
            var client = _program.Anonymous();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(scheme, token);
            return await client.GetFromJsonAsync<bool>("Account/Session/Validate");
        }

        [Fact]
        public async Task ALoginPastTheTenantsSessionLimitIsRefused()
        {
            const string password = "Ellano@User1";
            var email = await _program.RegisterUserAsync(password);
            // The update has no where clause, so every tenant row is limited to one session per
            // user.
            TenantSql("update ellano_tenants set maxsessionsperuser = 1");
            try
            {
                // The first login uses up the single allowed session.
                await _program.LoginAsync(email, password);
                var second = await _program.Anonymous().PostAsJsonAsync("Account/ValidateAndLogin", new { UserName = email, Password = password });

                // A second login with the same credentials must come back with status 3 instead of
                // a session.
                Assert.Equal(3, (await Json(second)).GetProperty("status").GetInt32());
            }
            finally
            {
                // Puts the limit back to 0 even if the assertions fail, since the other tests log
                // in again and again.
                TenantSql("update ellano_tenants set maxsessionsperuser = 0");
            }
        }

        [Fact]
        public async Task MySessionsListTheCurrentSessionAndKeepAliveAnswers()
        {
            var client = await _program.LoginAsAdminAsync();

            var sessions = await client.GetFromJsonAsync<JsonElement>("Account/GetMySessions");
            // The client's own bearer token must appear among the listed session ids.
            Assert.Contains(sessions.EnumerateArray(), s => s.GetProperty("sessionId").GetString() == client.DefaultRequestHeaders.Authorization.Parameter);
            Assert.True((await client.GetFromJsonAsync<JsonElement>("Account/keepalive")).GetProperty("result").GetBoolean());
        }

        [Fact]
        public async Task OverridingASessionEndsItAndOpensANewOne()
        {
            var old = (await _program.LoginAsAdminAsync()).DefaultRequestHeaders.Authorization.Parameter;

            // The old session id is posted as the JSON body, from a client that has no session.
            var response = await _program.Anonymous().PostAsJsonAsync("Account/OverrideSession", old);
            var json = await Json(response);

            // Afterwards the old id must fail validation and the id under currentSession must
            // pass.
            Assert.False(await ValidAsync("Bearer", old));
            Assert.True(await ValidAsync("Bearer", json.GetProperty("currentSession").GetProperty("sessionId").GetString()));
        }

        [Fact]
        public async Task TheLegacyLoginGivesASession()
        {
            var response = await _program.Anonymous().PostAsJsonAsync("Account/Login",
                new { UserName = ProgramFixture.AdminUserName, Password = ProgramFixture.AdminPassword });
            var json = await Json(response);

            // The legacy login puts the session under result, whereas ValidateAndLogin returns it
            // under currentSession.
            Assert.True(await ValidAsync("Bearer", json.GetProperty("result").GetProperty("sessionId").GetString()));
        }

        [Fact]
        public async Task AnAnonymousLoginGetsASession()
        {
            var response = await _program.Anonymous().PostAsync("Account/AnonymousLogin", null);
            var json = await Json(response);

            Assert.Equal(0, json.GetProperty("status").GetInt32());
            Assert.True(await ValidAsync("Bearer", json.GetProperty("result").GetProperty("sessionId").GetString()));
        }

        [Fact]
        public async Task AParentAnonymousLoginIsTheParentTenantsAnonymousUser()
        {
            var response = await _program.Anonymous().PostAsync("Account/ParentAnonymousLogin", null);
            var json = await Json(response);

            // TemplateSettings:TenantName names the parent tenant: the template tenant, the first.
            Assert.Equal(1, json.GetProperty("result").GetProperty("tenantId").GetInt64());
            Assert.True(await ValidAsync("Bearer", json.GetProperty("result").GetProperty("sessionId").GetString()));
        }

        [Fact]
        public async Task ASupportAnonymousLoginIsTheTenantsAnonymousUser()
        {
            var response = await _program.Anonymous().PostAsync("Account/SupportAnonymousLoginAsync/1", null);
            var json = (await Json(response)).GetProperty("result");

            Assert.Equal("Anonymous User", json.GetProperty("name").GetString());
            Assert.True(await ValidAsync("Bearer", json.GetProperty("sessionId").GetString()));
        }

        [Fact]
        public async Task AUserTokenWithATenantGivesASessionInThatTenant()
        {
            // Reads the admin's ellano id from the common database; the cast expects the scalar to
            // be a string.
            var ellanoId = (string)Sql(CommonDb, "select username from ellanocommon_users where email = @u", ("u", AdminUserName));

            // The ellano id serves as the token, and tid/1 asks for tenant 1, which the assertion
            // checks is the session's tenant.
            var json = (await _program.Anonymous().GetFromJsonAsync<JsonElement>($"Account/GenerateSession/Token/{ellanoId}/tid/1")).GetProperty("result");

            Assert.Equal(1, json.GetProperty("tenantId").GetInt64());
            Assert.True(await ValidAsync("Bearer", json.GetProperty("sessionId").GetString()));
        }

        [Fact]
        public async Task ATenantNameGivesItsAdminASessionAndAnUnknownOneNone()
        {
            var known = await _program.Anonymous().GetFromJsonAsync<JsonElement>("Account/GenerateSession/TenantName/" + TemplateTenant);
            var unknown = await _program.Anonymous().GetFromJsonAsync<JsonElement>("Account/GenerateSession/TenantName/NoSuchTenant");

            // For a known tenant, result is the session id string itself; an unknown name gets the
            // message Tenant not found instead.
            Assert.True(await ValidAsync("Bearer", known.GetProperty("result").GetString()));
            Assert.Equal("Tenant not found", unknown.GetProperty("message").GetString());
        }

        [Fact]
        public async Task TheStaticTokenOfATenantOpensAStaticSession()
        {
            var token = await _program.Anonymous().GetFromJsonAsync<JsonElement>("Account/GetStaticToken/" + TemplateTenant);

            // The static token is validated under the stat scheme instead of Bearer.
            Assert.True(await ValidAsync("stat", token.GetProperty("result").GetString()));
        }
    }
}
