using System.Net.Http.Json;
using System.Text.Json;
using Npgsql;
using Xunit;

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
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, ProgramFixture.CommonDb));
            connection.Open();
            using var tenants = new NpgsqlCommand("select count(*) from ellanocommon_tenants", connection);
            using var admin = new NpgsqlCommand("select count(*) from ellanocommon_users where email = @email", connection);
            admin.Parameters.AddWithValue("email", ProgramFixture.AdminUserName);

            Assert.True((long)tenants.ExecuteScalar() >= 1);
            Assert.Equal(1L, (long)admin.ExecuteScalar());
        }

        [Fact]
        public async Task TheAdminLogsInAndTheSessionIsAccepted()
        {
            var client = await _program.LoginAsAdminAsync();

            Assert.True(await client.GetFromJsonAsync<bool>("Account/Session/Validate"));
        }

        [Fact]
        public async Task AWrongPasswordGetsNoSession()
        {
            var response = await _program.Anonymous().PostAsJsonAsync("Account/ValidateAndLogin",
                new { UserName = ProgramFixture.AdminUserName, Password = "Wrong@Pass1" });

            using var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
            Assert.NotEqual(1, json.RootElement.GetProperty("status").GetInt32());
        }

        [Fact]
        public async Task AnUnknownSessionIsNotAccepted()
        {
            var client = _program.Anonymous();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Guid.NewGuid().ToString());

            Assert.False(await client.GetFromJsonAsync<bool>("Account/Session/Validate"));
        }
    }
}
