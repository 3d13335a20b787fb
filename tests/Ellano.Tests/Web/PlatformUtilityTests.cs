using System.Net.Http.Json;
using System.Text.Json;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Dev orgs and modules, and crypto through a provider row, on the generic route; each
    /// manager refreshed into the tenant's registry first. An action's result comes back as JSON
    /// text.
    /// </summary>
    [Collection("Program")]
    public class PlatformUtilityTests
    {
        private readonly ProgramFixture _program;

        public PlatformUtilityTests(ProgramFixture program) => _program = program;

        private static async Task<JsonElement> Json(HttpResponseMessage response)
            => JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

        /// <summary>The admin's client, with the manager's data APIs refreshed.</summary>
        public static async Task<HttpClient> RefreshedAsync(ProgramFixture program, string manager)
        {
            var client = await program.LoginAsAdminAsync();
            var refresh = await Json(await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString(manager + ", Ellano.Web.Server"), null));
            Assert.True(refresh.GetProperty("status").GetInt32() == 0, refresh.ToString());
            return client;
        }

        /// <summary>POSTs the body to apis/v4/{path}; a successful answer gives its result (JSON text) parsed.</summary>
        public static async Task<JsonElement> PostAsync(HttpClient client, string path, object body, bool succeeds = true)
        {
            var response = await Json(await client.PostAsJsonAsync("apis/v4/" + path, body));
            if (!succeeds) return response;
            Assert.True(response.GetProperty("status").GetInt32() == 0, response.ToString());
            return JsonDocument.Parse(response.GetProperty("result").GetString()).RootElement;
        }

        /// <summary>The admin's tenant database (the template tenant's).</summary>
        public static string TenantDb()
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, ProgramFixture.CommonDb));
            connection.Open();
            using var command = new NpgsqlCommand("select rdbconstr from ellanocommon_tenants order by tenantid limit 1", connection);
            return new NpgsqlConnectionStringBuilder((string)command.ExecuteScalar()).Database;
        }

        [Fact]
        public async Task ADevOrgAndOneOfItsModulesAreSavedAndATakenNameIsRefused()
        {
            var client = await RefreshedAsync(_program, "Ellano.Platform.DevOrgs.Managers.DevOrgManager");
            var code = "D" + Guid.NewGuid().ToString("N")[..6];

            var org = await PostAsync(client, "ellano/platform/devorgs/save", new { DevOrgName = "Org " + code, ShortCode = code });
            var type = await PostAsync(client, "ellano/platform/devorgs/savemoduletype", new { ModuleTypeName = "Type " + code });
            var module = await PostAsync(client, "ellano/platform/devorgs/savemodule", new
            {
                ModuleName = "Module " + code, ShortCode = code,
                ModuleTypeId = type.GetProperty("ModuleTypeId").GetInt64(),
                DevOrgId = org.GetProperty("DevOrgId").GetInt64(),
            });
            var again = await PostAsync(client, "ellano/platform/devorgs/save", new { DevOrgName = "Org " + code, ShortCode = code + "x" }, succeeds: false);

            Assert.Equal(("Org " + code, "Type " + code), (module.GetProperty("DevOrgName").GetString(), module.GetProperty("ModuleTypeName").GetString()));
            Assert.Equal(2, again.GetProperty("status").GetInt32());
            Assert.Contains("Company Name Already Exists", again.ToString());
        }

        [Fact]
        public async Task TheNextNumberPreviewOfASeriesOnADateIsItsCode()
        {
            var client = await RefreshedAsync(_program, "Ellano.Platform.Series.Managers.SeriesManager");
            var series = await PostAsync(client, "ellano/platform/apps/createseries", new
            {
                SeriesName = "Quotes " + Guid.NewGuid(),
                CreateSeriesFormat = new { SeriesFormat = "Q/{{YYYY}}/{{SN}}", StartingNumber = 7, NumberSize = 3, NumberPrefix = "0", FromDate = DateTime.Today.AddDays(-1), ToDate = DateTime.Today.AddDays(30) },
            });

            var preview = await Json(await client.GetAsync($"apis/v4/ellano/platform/series/tempnextnumber/seriesid/{series.GetProperty("SeriesId").GetInt64()}/transactiondate/{DateTime.Today:yyyy-MM-dd}"));

            Assert.True(preview.GetProperty("status").GetInt32() == 0, preview.ToString());
            Assert.Equal($"Q/{DateTime.Today.Year}/007", JsonDocument.Parse(preview.GetProperty("result").GetString()).RootElement.GetProperty("SeriesCode").GetString());
        }

        [Fact]
        public async Task ARefreshedConflictLogsItsCountFlaggedAboveItsThreshold()
        {
            var client = await RefreshedAsync(_program, "Ellano.Utilities.Conflicts.Managers.ConflictManager");
            var tag = "Conflict " + Guid.NewGuid();
            var conflictId = Convert.ToInt64(ProgramFixture.Sql(TenantDb(),
                "with s as (insert into ellano_series (seriesname, description, statusid) values (@u, @u, 1), (@u, @u, 1) returning seriesid) " +
                "insert into ellanoutilities_conflicts (conflictname, conflicttype, thresoldlevel, statusid, seriesid, query) " +
                "select @u, 'Error', 1, 1, min(seriesid), 'select seriesid from ellano_series where description = ' || quote_literal(@u) from s returning conflictid", tag));

            var refreshed = await PostAsync(client, "ellano/platform/conflicts/refreshconflict", new { ConflictId = conflictId }, succeeds: false);

            Assert.Equal("Refresh Conflict Successful", refreshed.GetProperty("message").GetString());
            Assert.Equal("2 2", ProgramFixture.Sql(TenantDb(), "select count || ' ' || statusid from ellanoutilities_conflictslog where conflictid = " + conflictId));
            Assert.Equal(2L, ProgramFixture.Sql(TenantDb(), "select overallcount from ellanoutilities_conflicts where conflictid = " + conflictId));
        }

        [Fact]
        public async Task CryptoEncryptsAndDecryptsThroughAProviderRow()
        {
            var client = await RefreshedAsync(_program, "Ellano.Platform.Crypto.Managers.CryptoManager");
            await PostAsync(client, "ellano/crypto/platform/refreshcryptoproviders", new { }, succeeds: false);
            async Task<string> Crypto(string token, bool encrypt) => JsonDocument.Parse((await PostAsync(client, "ellano/crypto/platform/crypto",
                new { token, uniqueid = "uinbase_cryptography_AESToken", secretkey = "key-1", isencrypt = encrypt.ToString() })).GetString()).RootElement.GetProperty("Result").GetString();

            var encrypted = await Crypto("s3cret", true);
            var decrypted = await Crypto(encrypted, false);
            var unknown = await PostAsync(client, "ellano/crypto/platform/crypto", new { token = "s3cret", uniqueid = "no_such_provider", secretkey = "key-1", isencrypt = "true" }, succeeds: false);

            Assert.NotEqual("s3cret", encrypted);
            Assert.Equal("s3cret", decrypted);
            Assert.Equal("404", unknown.GetProperty("code").GetString());
        }
    }
}
