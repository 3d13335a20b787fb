using System.Net.Http.Json;
using System.Text.Json;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Tenants through 050 AccountController: a tenant registered from the template tenant gets its
    /// own database and its owner logs in to it.
    /// </summary>
    [Collection("Program")]
    public class TenantTests
    {
        private const string Password = "Ellano@Owner1";
        private readonly ProgramFixture _program;

        public TenantTests(ProgramFixture program) => _program = program;

        private static object Sql(string sql, string value = null)
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, ProgramFixture.CommonDb));
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            if (value != null) command.Parameters.AddWithValue("v", value);
            return command.ExecuteScalar();
        }

        /// <summary>POST Account/RegisterTenant copying the template tenant; returns the owner's e-mail.</summary>
        private async Task<string> RegisterTenantAsync()
        {
            var email = "o" + Guid.NewGuid().ToString("N")[..8] + "@tenant.example";
            var response = await _program.Anonymous().PostAsJsonAsync("Account/RegisterTenant", new
            {
                UserName = "", Password, ContactNumber = "9" + Random.Shared.NextInt64(100000000, 999999999), TenantId = 0,
                FirstName = "Tenant", LastName = "Owner", Email = email, TenantName = "Tenant " + email,
                IndustryTenantId = Convert.ToInt64(Sql("select min(tenantid) from ellanocommon_tenants")), IsDefaultData = true,
            });
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(JsonDocument.Parse(body).RootElement.GetProperty("status").GetInt32() == 0, body);
            return email;
        }

        [Fact]
        public async Task ARegisteredTenantGetsItsDatabaseAndItsOwnerLogsIn()
        {
            var email = await RegisterTenantAsync();

            var client = await _program.LoginAsync(email, Password);

            var tenantId = Convert.ToInt64(Sql("select t.tenantid from ellanocommon_tenants t join ellanocommon_usertenants ut on ut.tenantid = t.tenantid " +
                "join ellanocommon_users u on u.username = ut.ellanoid where u.email = @v", email));
            var session = await client.GetFromJsonAsync<JsonElement>("Account/GetMySessions");
            Assert.Equal(tenantId, session[0].GetProperty("tenantId").GetInt64());
        }
    }
}
