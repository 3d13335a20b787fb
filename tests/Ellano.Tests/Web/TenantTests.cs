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

        private static object Sql(string sql, string value = null) => Sql(ProgramFixture.CommonDb, sql, value);

        private static object Sql(string database, string sql, string value)
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, database));
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            if (value != null) command.Parameters.AddWithValue("v", value);
            return command.ExecuteScalar();
        }

        /// <summary>POST Account/RegisterTenant copying the template tenant; returns the owner's e-mail.</summary>
        internal static async Task<string> RegisterTenantAsync(ProgramFixture program)
        {
            var email = "o" + Guid.NewGuid().ToString("N")[..8] + "@tenant.example";
            var response = await program.Anonymous().PostAsJsonAsync("Account/RegisterTenant", new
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
            var email = await RegisterTenantAsync(_program);

            var client = await _program.LoginAsync(email, Password);

            var tenantId = Convert.ToInt64(Sql("select t.tenantid from ellanocommon_tenants t join ellanocommon_usertenants ut on ut.tenantid = t.tenantid " +
                "join ellanocommon_users u on u.username = ut.ellanoid where u.email = @v", email));
            var session = await client.GetFromJsonAsync<JsonElement>("Account/GetMySessions");
            Assert.Equal(tenantId, session[0].GetProperty("tenantId").GetInt64());
        }

        [Fact]
        public async Task SwitchingToSecondaryDataIsKeptOnTheUsersTenant()
        {
            var client = await _program.LoginAsAdminAsync();
            const string flag = "select ut.secdataenabled from ellanocommon_usertenants ut join ellanocommon_users u on u.username = ut.ellanoid where u.email = @v and ut.tenantid = 1";

            var on = await client.GetFromJsonAsync<JsonElement>("Account/SwitchtoSecondary/Enable/true");
            Assert.True(on.GetProperty("result").GetProperty("secDataEnabled").GetBoolean());
            Assert.True((bool)Sql(flag, ProgramFixture.AdminUserName));
            var off = await client.GetFromJsonAsync<JsonElement>("Account/SwitchtoSecondary/Enable/false");

            Assert.False(off.GetProperty("result").GetProperty("secDataEnabled").GetBoolean());
            Assert.False((bool)Sql(flag, ProgramFixture.AdminUserName));
        }

        [Fact]
        public async Task TheConnectedTenantsAllHaveAnAdmin()
        {
            var client = await _program.LoginAsAdminAsync();

            // The answer lists the connected tenants whose admin session fails: none here.
            Assert.Equal("", await client.GetStringAsync("account/tenants/validatechildtenants"));
        }

        [Fact]
        public async Task AnOwnerRegisteredIntoASecondTenantSwitchesToIt()
        {
            var email = await RegisterTenantAsync(_program);
            var ellanoId = (string)Sql("select username from ellanocommon_users where email = @v", email);
            var template = Convert.ToInt64(Sql("select min(tenantid) from ellanocommon_tenants"));
            var templateDb = new NpgsqlConnectionStringBuilder((string)Sql($"select rdbconstr from ellanocommon_tenants where tenantid = {template}")).Database;
            // The owner is a contact of the template tenant (as its apps make them) and registers there.
            Sql(templateDb, "with u as (insert into ellanocmn_users (username, emailaddress, ellanoid, defaulttenantid, statusid, tenantid) " +
                $"values ('Tenant Owner', '{email}', @v, {template}, 1, {template}) returning userid, username) " +
                "insert into galmeliocrm_contacts (contactid, contactname) select userid, username from u", ellanoId);
            var registered = await _program.Anonymous().PostAsJsonAsync("Account/RegisterUser", new { UserName = ellanoId, Email = email, TenantId = template });
            Assert.Equal(0, JsonDocument.Parse(await registered.Content.ReadAsStringAsync()).RootElement.GetProperty("status").GetInt32());

            var client = await _program.LoginAsync(email, Password);
            var current = (await client.GetFromJsonAsync<JsonElement>("Account/GetMySessions"))[0].GetProperty("tenantId").GetInt64();
            var other = Convert.ToInt64(Sql($"select tenantid from ellanocommon_usertenants where ellanoid = @v and tenantid <> {current}", ellanoId));
            var switched = await client.GetFromJsonAsync<JsonElement>($"Account/SwitchtoTenant/{other}");
            var unconnected = await client.GetFromJsonAsync<JsonElement>($"Account/SwitchtoTenant/{other + 1000}");

            Assert.Equal(other, switched.GetProperty("result").GetProperty("tenantId").GetInt64());
            Assert.Contains("Not connected", unconnected.GetProperty("message").GetString());
        }
    }
}
