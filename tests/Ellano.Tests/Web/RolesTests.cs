using System.Net.Http.Json;
using System.Text.Json;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Roles and users through the generic route (050 ApiControllerAsync → 032 IdentityManager,
    /// 031 UserManager), once their managers are refreshed into the tenant's registry.
    /// </summary>
    [Collection("Program")]
    public class RolesTests
    {
        private const string Platform = "apis/v4/ellano/platform/";
        private readonly ProgramFixture _program;

        public RolesTests(ProgramFixture program) => _program = program;

        /// <summary>The route gives the method's result as JSON text.</summary>
        private static JsonElement Result(JsonElement response) => JsonDocument.Parse(response.GetProperty("result").GetString()).RootElement;

        private async Task<HttpClient> RefreshedAsync(string manager)
        {
            var client = await _program.LoginAsAdminAsync();
            var response = await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString(manager + ", Ellano.Web.Server"), null);
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(JsonDocument.Parse(body).RootElement.GetProperty("status").GetInt32() == 0, body);
            return client;
        }

        [Fact]
        public async Task ASavedRoleIsListed()
        {
            var client = await RefreshedAsync("Ellano.Platform.Membership.Managers.IdentityManager");
            var name = "Role" + Guid.NewGuid().ToString("N")[..8];

            var saved = JsonDocument.Parse(await (await client.PostAsJsonAsync(Platform + "roles/saverole",
                new { RoleName = name, Description = name, InternalRoleId = 7 })).Content.ReadAsStringAsync()).RootElement;
            Assert.True(saved.GetProperty("status").GetInt32() == 0, saved.ToString());
            var roles = await client.GetFromJsonAsync<JsonElement>(Platform + "roles/get/term/" + name);

            var role = Assert.Single(Result(roles).EnumerateArray());
            Assert.Equal(Result(saved).GetProperty("RoleId").GetInt64(), role.GetProperty("RoleId").GetInt64());
        }

        [Fact]
        public async Task AUserIsFoundByItsEllanoIdAndByItsUserId()
        {
            var client = await RefreshedAsync("Ellano.Platform.Common.Managers.UserManager");
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, ProgramFixture.CommonDb));
            connection.Open();
            using var command = new NpgsqlCommand("select username from ellanocommon_users where email = @e", connection);
            command.Parameters.AddWithValue("e", ProgramFixture.AdminUserName);

            var user = await client.GetFromJsonAsync<JsonElement>(Platform + "users/getuserbyusername/username/" + command.ExecuteScalar());
            var byId = await client.GetFromJsonAsync<JsonElement>(Platform + "users/getuserbyuserid/userid/" + Result(user).GetProperty("UserId").GetInt64());

            Assert.Equal(ProgramFixture.AdminUserName, Result(user).GetProperty("Email").GetString());
            Assert.True(byId.GetProperty("status").GetInt32() == 0, byId.ToString());
            Assert.Equal(ProgramFixture.AdminUserName, Result(byId).GetProperty("Email").GetString());
        }
    }
}
