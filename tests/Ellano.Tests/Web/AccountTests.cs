/*
 * Drives AccountController over HTTP through the program fixture. Tests cover login and logout,
 * sign-up and password-reset OTPs, lock status, session tokens, logging in as another user, and
 * contact registration. Each test makes its own user, email or number from random values, so tests
 * sharing the program and its databases do not meet each other's data. Answers are read as JSON;
 * "status" 0 means success and 2 means refusal, and a failed login is any status other than 1.
 * Database checks go through Sql on the common database and TenantSql on the tenant's.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Accounts and sessions through AccountController: a user registered into a tenant logs in,
    /// a session logs out.
    /// </summary>
    [Collection("Program")]
    public class AccountTests
    {
        /// <summary>
        /// Meets the password rules that UpdatePassword applies below, where "weak" and a password
        /// without a symbol are refused.
        /// </summary>
        private const string Password = "Ellano@User1";
        private readonly ProgramFixture _program;

        public AccountTests(ProgramFixture program) => _program = program;

        /// <summary>
        /// Returns the raw JSON answer of the login route; _program.LoginAsync returns a logged-in
        /// client instead.
        /// </summary>
        private async Task<JsonElement> LoginAsync(string userName, string password)
            => await PostAsync("Account/ValidateAndLogin", new { UserName = userName, Password = password });

        [Fact]
        public async Task ARegisteredUserLogsIn()
        {
            // RegisterUserAsync returns the new user's email, which is also used as the login
            // name.
            var userName = await _program.RegisterUserAsync(Password);

            var client = await _program.LoginAsync(userName, Password);

            // Session/Validate answers true only while the client's session is live.
            Assert.True(await client.GetFromJsonAsync<bool>("Account/Session/Validate"));
        }

        /// <summary>POSTs the body to an Account route anonymously; the answer.</summary>
        private async Task<JsonElement> PostAsync(string url, object body) => await Json(await _program.Anonymous().PostAsJsonAsync(url, body));

        // Outside production the code sends the fixed OTP 123456 (UserManager.SendOtpAsync); the
        // database keeps it only encrypted.
        private const string SandboxOtp = "123456";

        [Fact]
        public async Task ASignUpOtpIsSentByMailAndSmsAndOnlyTheRightCodeConfirmsIt()
        {
            // A random ten-digit number starting with 9, so that exactly one line of the shared
            // SMS file matches it.
            var number = "9" + Random.Shared.NextInt64(100000000, 999999999);
            // A random address, so that exactly one stored mail contains it.
            var email = "s" + Guid.NewGuid().ToString("N")[..8] + "@tenant.example";
            var otpId = (await PostAsync("Account/SendOtp", new
            {
                FirstName = "new", LastName = "owner", ContactNumber = number, Email = email, TenantName = "New", IsSignup = true,
            })).GetInt64();
            Assert.NotEqual(0, otpId);
            // The OTP row exists, and what it keeps is only the encrypted code.
            Assert.NotNull(Sql(CommonDb, $"select encrytedotp from ellanocommon_otps where otpid = {otpId}"));
            // The SMTP receiver and the SMS stand-in that scripts/services.sh starts keep what they get (README).
            var mail = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "ellano-mail", "new")).Select(File.ReadAllText).Single(m => m.Contains(email));
            Assert.Contains("Subject: OTP for Registration-New", mail);
            var sms = File.ReadAllLines(Path.Combine(Path.GetTempPath(), "ellano-sms", "sms.jsonl")).Select(l => JsonDocument.Parse(l).RootElement)
                .Single(m => m.GetProperty("number").GetString() == number);
            Assert.Contains(SandboxOtp + " is your OTP", sms.GetProperty("text").GetString());

            // A wrong code answers with contactConfirmed false, and the same OTP id can still be
            // confirmed afterwards.
            var wrong = await PostAsync("Account/VerifyOtp", new { OtpId = otpId, UserOtp = "000000" });
            Assert.False(wrong.GetProperty("result").GetProperty("contactConfirmed").GetBoolean());
            var right = await PostAsync("Account/VerifyOtp", new { OtpId = otpId, UserOtp = SandboxOtp });
            Assert.True(right.GetProperty("result").GetProperty("contactConfirmed").GetBoolean());
        }

        [Fact]
        public async Task AForgottenPasswordIsResetAfterTheOtpAndTheNewOneLogsIn()
        {
            var email = await _program.RegisterUserAsync(Password);
            var ellanoId = (string)Sql(CommonDb, "select username from ellanocommon_users where email = @u", ("u", email));
            // An EllanoId that does not match the email gives 0 in place of an OTP id.
            Assert.Equal(0, (await PostAsync("Account/SendOtp", new { IsForgotPswd = true, EllanoId = "nobody", ContactOrEmail = email })).GetInt64());

            var otpId = (await PostAsync("Account/SendOtp", new { IsForgotPswd = true, EllanoId = ellanoId, ContactOrEmail = email })).GetInt64();
            var verified = await PostAsync("Account/VerifyOtp", new { OtpId = otpId, UserOtp = SandboxOtp });
            Assert.True(verified.GetProperty("result").GetProperty("contactConfirmed").GetBoolean());
            // Status 2 refuses a password that is too weak; the next one is refused for lacking a
            // symbol.
            Assert.Equal(2, (await PostAsync("Account/UpdatePassword", new { UserName = ellanoId, Password = "weak" })).GetProperty("status").GetInt32());
            Assert.Equal(2, (await PostAsync("Account/UpdatePassword", new { UserName = ellanoId, Password = "EllanoReset2" })).GetProperty("status").GetInt32());
            var updated = await PostAsync("Account/UpdatePassword", new { UserName = ellanoId, Password = "Ellano@Reset2" });
            Assert.Equal(0, updated.GetProperty("status").GetInt32());

            // The old password no longer logs in.
            Assert.NotEqual(1, (await LoginAsync(email, Password)).GetProperty("status").GetInt32());
            var client = await _program.LoginAsync(email, "Ellano@Reset2");
            Assert.True(await client.GetFromJsonAsync<bool>("Account/Session/Validate"));
        }

        [Fact]
        public async Task ChangeLockStatusLocksAndUnlocksAUser()
        {
            var email = await _program.RegisterUserAsync(Password);
            var ellanoId = (string)Sql(CommonDb, "select username from ellanocommon_users where email = @u", ("u", email));
            var client = _program.Anonymous();
            var admin = await _program.LoginAsAdminAsync();
            // Lock status is read anonymously by EllanoId and comes back as plain text, "Lock" or
            // "UnLock".
            async Task<string> StatusAsync() => await (await client.PostAsync($"Account/ValidateLockStatus/UserName/{ellanoId}", null)).Content.ReadAsStringAsync();
            // Only the admin client toggles the lock; each call flips the state.
            async Task ChangeAsync() => Assert.True((await admin.PostAsync($"Account/UserName/{ellanoId}/ChangeLockStatus", null)).IsSuccessStatusCode);

            Assert.Equal("UnLock", await StatusAsync());
            await ChangeAsync();
            Assert.Equal("Lock", await StatusAsync());
            // While the user is locked, logging in with the right password does not succeed.
            Assert.NotEqual(1, (await LoginAsync(email, Password)).GetProperty("status").GetInt32());
            await ChangeAsync();

            Assert.Equal("UnLock", await StatusAsync());
            Assert.True(await (await _program.LoginAsync(email, Password)).GetFromJsonAsync<bool>("Account/Session/Validate"));
        }

        [Fact]
        public async Task AUserTokenGivesItsUserASessionAndTheAdminCanLogInAsTheUser()
        {
            var email = await _program.RegisterUserAsync(Password);
            var ellanoId = (string)Sql(CommonDb, "select username from ellanocommon_users where email = @u", ("u", email));

            // The token route is called anonymously with no body, and it answers with a session
            // for that EllanoId.
            var token = await PostAsync($"Account/GenerateSession/Token/{ellanoId}", null);
            var admin = await _program.LoginAsAdminAsync();
            var impersonated = await Json(await admin.PostAsync($"Account/UserLogin/UserName/{ellanoId}", null));

            Assert.Equal(ellanoId, token.GetProperty("result").GetProperty("ellanoId").GetString());
            Assert.Equal(ellanoId, impersonated.GetProperty("result").GetProperty("ellanoId").GetString());
            // A session the admin opens as another user carries the admin as a non-zero
            // parentUserId.
            Assert.NotEqual(0, impersonated.GetProperty("result").GetProperty("parentUserId").GetInt64());
        }

        [Fact]
        public async Task AUserWhoIsNotAdminCannotLogInAsAnotherUser()
        {
            var other = await _program.RegisterUserAsync(Password);
            var ellanoId = (string)Sql(CommonDb, "select username from ellanocommon_users where email = @u", ("u", other));
            // A second, ordinary user is logged in; without admin rights it is refused with status
            // 2.
            var user = await _program.LoginAsync(await _program.RegisterUserAsync(Password), Password);

            var impersonated = await Json(await user.PostAsync($"Account/UserLogin/UserName/{ellanoId}", null));

            Assert.Equal(2, impersonated.GetProperty("status").GetInt32());
        }

        [Fact]
        public async Task TheAdminRegistersATenantsContactWhoThenLogsIn()
        {
            var email = "r" + Guid.NewGuid().ToString("N")[..8] + "@tenant.example";
            // Contact makes a contact in the tenant with this EllanoId and email, and returns its
            // user id.
            var userId = Contact(Guid.NewGuid().ToString("N"), email);
            var admin = await _program.LoginAsAdminAsync();

            // The admin registers that contact as a user of tenant 1 with the shared password.
            var registered = await Json(await admin.PostAsJsonAsync("Account/Register", new { UserId = userId, Password, TenantId = 1 }));

            Assert.Equal(0, registered.GetProperty("status").GetInt32());
            Assert.True(await (await _program.LoginAsync(email, Password)).GetFromJsonAsync<bool>("Account/Session/Validate"));
        }

        [Fact]
        public async Task ARegisteredContactLogsInWithItsEmailAndNumberAsDefaultLogins()
        {
            var ellanoId = Guid.NewGuid().ToString("N");
            var email = "c" + ellanoId[..8] + "@tenant.example";
            var userId = Contact(ellanoId, email);

            // Route matching ignores case, so the lowercase path reaches the same action.
            var response = await PostAsync("account/contactregister", new { UserName = ellanoId, Email = email, ContactNumber = "9" + Random.Shared.NextInt64(100000000, 999999999), Password, TenantId = 1 });

            Assert.Equal(0, response.GetProperty("status").GetInt32());
            Assert.True(await (await _program.LoginAsync(email, Password)).GetFromJsonAsync<bool>("Account/Session/Validate"));
            // Registration sets the contact's default login email to the id of its stored email
            // row.
            Assert.Equal(TenantSql($"select contactemailid from galmeliocrm_contactemails where contactid = {userId}"),
                TenantSql($"select defaultloginemail from galmeliocrm_contacts where contactid = {userId}"));
        }

        [Fact]
        public async Task ASavedSupportUserIsFoundByItsEllanoId()
        {
            var ellanoId = Guid.NewGuid().ToString("N");

            // Saving a support user needs no login here, and the saved row is then found by its
            // EllanoId.
            var saved = await PostAsync("Account/SaveSupportUser", new { UserId = 1, EllanoId = ellanoId, StaticListUrl = "list", StaticCreateUrl = "create" });
            var found = await _program.Anonymous().GetFromJsonAsync<JsonElement>("Account/GetSupportUsers/ellanoid/" + ellanoId);

            Assert.Equal(0, saved.GetProperty("status").GetInt32());
            Assert.Equal("list", found.GetProperty("result").GetProperty("staticListUrl").GetString());
        }

        [Fact]
        public async Task LogoutEndsTheSession()
        {
            var client = await _program.LoginAsAdminAsync();

            // Logout answers true, after which the same client's session is no longer valid.
            Assert.True(await client.GetFromJsonAsync<bool>("Account/Logout"));
            Assert.False(await client.GetFromJsonAsync<bool>("Account/Session/Validate"));
        }
    }
}
