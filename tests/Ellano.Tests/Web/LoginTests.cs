/*
 * Checks the sandbox start-up and the login flow. After start-up, the common database must hold at
 * least one tenant and exactly one user with the admin's e-mail. The admin's session must
 * validate, a newly registered user must be locked after three wrong passwords, and a random
 * bearer token must be refused. Database checks query the common PostgreSQL database through the
 * fixture's Sql helper, while logins go over HTTP on anonymous clients.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// The sandbox bootstrap and the first login.
    /// </summary>
    [Collection("Program")]
    public class LoginTests
    {
        private readonly ProgramFixture _program;

        public LoginTests(ProgramFixture program) => _program = program;

        [Fact]
        public void TheStartCreatesTheCommonDatabaseTheTemplateTenantAndItsAdmin()
        {
            Assert.True((long)Sql(CommonDb, "select count(*) from ellanocommon_tenants") >= 1);
            // count(*) comes back as a boxed long, so the expected value is 1L.
            Assert.Equal(1L, Sql(CommonDb, "select count(*) from ellanocommon_users where email = @email", ("email", AdminUserName)));
        }

        [Fact]
        public async Task TheAdminLogsInAndTheSessionIsAccepted()
        {
            var client = await _program.LoginAsAdminAsync();

            // Validate answers a JSON boolean for the bearer session on the client.
            Assert.True(await client.GetFromJsonAsync<bool>("Account/Session/Validate"));
        }

        /// <summary>On a user of its own: the third wrong password locks it.</summary>
        [Fact]
        public async Task AWrongPasswordGetsNoSessionIsCountedAndTheThirdLocksTheUser()
        {
            const string Password = "Ellano@User1";
            // A user of its own, so the lockout never touches the admin account that other tests
            // log in as.
            var userName = await _program.RegisterUserAsync(Password);
            // Each attempt uses a fresh anonymous client, with no session header.
            async Task<JsonElement> LoginAsync(string password) => await Json(await _program.Anonymous()
                .PostAsJsonAsync("Account/ValidateAndLogin", new { UserName = userName, Password = password }));

            var first = await LoginAsync("Wrong@Pass1");
            // Status 1 is the answer that opens a session, so any other status means no session
            // was given.
            Assert.NotEqual(1, first.GetProperty("status").GetInt32());
            // Convert.ToInt32 accepts whichever integer type the column returns; one failure gives
            // a count of 1.
            Assert.Equal(1, Convert.ToInt32(Sql(CommonDb, "select accessfailedcount from ellanocommon_users where email = @u", ("u", userName))));
            // After the first of three allowed failures, the message reports 2 attempts left.
            Assert.Contains("2 attempts", first.GetProperty("message").GetString());
            await LoginAsync("Wrong@Pass1");
            // The third failure in a row is the one expected to lock the user.
            var third = await LoginAsync("Wrong@Pass1");

            Assert.Contains("locked", third.GetProperty("message").GetString());
            // Locked, the right password no longer opens a session.
            Assert.NotEqual(1, (await LoginAsync(Password)).GetProperty("status").GetInt32());
        }

        [Fact]
        public async Task AnUnknownSessionIsNotAccepted()
        {
            var client = _program.Anonymous();
            // A fresh GUID was never issued as a session id.
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Guid.NewGuid().ToString());

            Assert.False(await client.GetFromJsonAsync<bool>("Account/Session/Validate"));
        }
    }
}
