/*
 * Checks role and user lookups over HTTP, each test first getting a client from RefreshedAsync
 * with the manager it needs already refreshed. A role is saved and then searched for by name; a
 * user's ellano id is read from the common database by email, then the user is looked up by ellano
 * id and again by user id.
 */
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Roles and users through the generic route (ApiControllerAsync → IdentityManager,
    /// UserManager), once their managers are refreshed into the tenant's registry.
    /// </summary>
    [Collection("Program")]
    public class RolesTests
    {
        /// <summary>
        /// Prefix for the platform's generic routes; paths add a controller segment, an action and
        /// name/value pairs.
        /// </summary>
        private const string Platform = "ellano/platform/";
        private readonly ProgramFixture _program;

        public RolesTests(ProgramFixture program) => _program = program;

        [Fact]
        public async Task ASavedRoleIsListed()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Membership.Managers.IdentityManager");
            // Eight hex characters of a Guid make the name unique, so the term search should match
            // only this role, as Assert.Single requires.
            var name = "Role" + Guid.NewGuid().ToString("N")[..8];

            var saved = await PostAsync(client, Platform + "roles/saverole", new { RoleName = name, Description = name, InternalRoleId = 7 });
            var roles = await GetAsync(client, Platform + "roles/get/term/" + name);

            // Assert.Single fails on zero or several matches; the one match's RoleId must equal
            // the saved RoleId.
            Assert.Equal(saved.GetProperty("RoleId").GetInt64(), Assert.Single(roles.EnumerateArray()).GetProperty("RoleId").GetInt64());
        }

        [Fact]
        public async Task AUserIsFoundByItsEllanoIdAndByItsUserId()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Common.Managers.UserManager");
            // The ellano id is the username column of the admin's row.
            var ellanoId = Sql(CommonDb, "select username from ellanocommon_users where email = @e", ("e", AdminUserName));

            var user = await GetAsync(client, Platform + "users/getuserbyusername/username/" + ellanoId);
            var byId = await GetAsync(client, Platform + "users/getuserbyuserid/userid/" + user.GetProperty("UserId").GetInt64());

            Assert.Equal(AdminUserName, user.GetProperty("Email").GetString());
            Assert.Equal(AdminUserName, byId.GetProperty("Email").GetString());
        }
    }
}
