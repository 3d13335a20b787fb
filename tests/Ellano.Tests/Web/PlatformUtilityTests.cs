/*
 * Tests for dev orgs and modules, number series, conflict checks and crypto providers, each
 * reached through the generic route after its manager has been refreshed with the Program fixture.
 * Each test builds its own data under a random name, calls one or more actions, and checks either
 * the returned JSON or rows read back with TenantSql. The conflict test changes its row between
 * two refreshes to follow both sides of the threshold. Responses that are expected to carry a
 * refusal are requested with succeeds: false and then inspected directly.
 */
using System.Text.Json;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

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

        [Fact]
        public async Task ADevOrgAndOneOfItsModulesAreSavedAndATakenNameIsRefused()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.DevOrgs.Managers.DevOrgManager");
            // A short random code, used both as the org's short code and inside its names.
            var code = "D" + Guid.NewGuid().ToString("N")[..6];

            var org = await PostAsync(client, "ellano/platform/devorgs/save", new { DevOrgName = "Org " + code, ShortCode = code });
            var type = await PostAsync(client, "ellano/platform/devorgs/savemoduletype", new { ModuleTypeName = "Type " + code });
            // The module points at both the org and the type that were just saved, using the ids
            // they returned.
            var module = await PostAsync(client, "ellano/platform/devorgs/savemodule", new
            {
                ModuleName = "Module " + code, ShortCode = code,
                ModuleTypeId = type.GetProperty("ModuleTypeId").GetInt64(),
                DevOrgId = org.GetProperty("DevOrgId").GetInt64(),
            });
            // The same org name with a different short code, so only the name clash can cause the
            // refusal.
            var again = await PostAsync(client, "ellano/platform/devorgs/save", new { DevOrgName = "Org " + code, ShortCode = code + "x" }, succeeds: false);

            // The module's response carries the names of its linked org and type.
            Assert.Equal(("Org " + code, "Type " + code), (module.GetProperty("DevOrgName").GetString(), module.GetProperty("ModuleTypeName").GetString()));
            // Status 2 together with the duplicate-name message marks the refusal.
            Assert.Equal(2, again.GetProperty("status").GetInt32());
            Assert.Contains("Company Name Already Exists", again.ToString());
        }

        [Fact]
        public async Task TheNextNumberPreviewOfASeriesOnADateIsItsCode()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Series.Managers.SeriesManager");
            // Trace: format "Q/{{YYYY}}/{{SN}}" starting at 7, padded to 3 digits with "0", gives
            // "Q/<year>/007". The range runs from yesterday to 30 days ahead, so today falls
            // inside it.
            var series = await PostAsync(client, "ellano/platform/apps/createseries", new
            {
                SeriesName = "Quotes " + Guid.NewGuid(),
                CreateSeriesFormat = new { SeriesFormat = "Q/{{YYYY}}/{{SN}}", StartingNumber = 7, NumberSize = 3, NumberPrefix = "0", FromDate = DateTime.Today.AddDays(-1), ToDate = DateTime.Today.AddDays(30) },
            });

            // The date goes in the path as yyyy-MM-dd; the preview is requested for today.
            var preview = await GetAsync(client, $"ellano/platform/series/tempnextnumber/seriesid/{series.GetProperty("SeriesId").GetInt64()}/transactiondate/{DateTime.Today:yyyy-MM-dd}");

            Assert.Equal($"Q/{DateTime.Today.Year}/007", preview.GetProperty("SeriesCode").GetString());
        }

        /// <summary>
        /// A log is flagged only above the threshold: at it, the next refresh's log is not. The check
        /// itself is flagged from the same new count.
        /// </summary>
        [Fact]
        public async Task ARefreshedConflictLogsItsCountFlaggedAboveItsThreshold()
        {
            var client = await _program.RefreshedAsync("Ellano.Utilities.Conflicts.Managers.ConflictManager");
            // One random text used as the conflict name, as both series' name and description, and
            // as the value its query matches.
            var tag = ("u", "Conflict " + Guid.NewGuid());
            // Inserts two series with that description and a conflict with threshold 1 whose query
            // selects them, so every refresh counts 2. quote_literal turns the text into a quoted
            // SQL literal inside the stored query.
            var conflictId = Convert.ToInt64(TenantSql(
                "with s as (insert into ellano_series (seriesname, description, statusid) values (@u, @u, 1), (@u, @u, 1) returning seriesid) " +
                "insert into ellanoutilities_conflicts (conflictname, conflicttype, thresoldlevel, statusid, seriesid, query) " +
                "select @u, 'Error', 1, 1, min(seriesid), 'select seriesid from ellano_series where description = ' || quote_literal(@u) from s returning conflictid", tag));

            // First refresh: a count of 2 is above the threshold of 1.
            var refreshed = await PostAsync(client, "ellano/platform/conflicts/refreshconflict", new { ConflictId = conflictId }, succeeds: false);
            var flagged = TenantSql("select statusid from ellanoutilities_conflicts where conflictid = " + conflictId);
            // Raising the threshold to 2 puts the same count exactly at the threshold for the
            // second refresh.
            TenantSql("update ellanoutilities_conflicts set thresoldlevel = 2 where conflictid = " + conflictId);
            await PostAsync(client, "ellano/platform/conflicts/refreshconflict", new { ConflictId = conflictId }, succeeds: false);

            Assert.Equal("Refresh Conflict Successful", refreshed.GetProperty("message").GetString());
            // The logs in order are "2 2" (count 2, flagged) and then "2 1" (count 2, at the
            // threshold, not flagged).
            Assert.Equal("2 2,2 1", TenantSql("select string_agg(count || ' ' || statusid, ',' order by conflictlogid) from ellanoutilities_conflictslog where conflictid = " + conflictId));
            // The conflict's overall count holds the latest count, 2.
            Assert.Equal(2L, TenantSql("select overallcount from ellanoutilities_conflicts where conflictid = " + conflictId));
            Assert.Equal(2, flagged);
        }

        [Fact]
        public async Task CryptoEncryptsAndDecryptsThroughAProviderRow()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Crypto.Managers.CryptoManager");
            // Providers are refreshed first, so the provider row named in the calls below can be
            // found.
            await PostAsync(client, "ellano/crypto/platform/refreshcryptoproviders", new { }, succeeds: false);
            // isencrypt is sent as the text of the bool ("True" or "False"). The action's result
            // is JSON text, so it is parsed to reach Result.
            async Task<string> Crypto(string token, bool encrypt) => JsonDocument.Parse((await PostAsync(client, "ellano/crypto/platform/crypto",
                new { token, uniqueid = "uinbase_cryptography_AESToken", secretkey = "key-1", isencrypt = encrypt.ToString() })).GetString()).RootElement.GetProperty("Result").GetString();

            var encrypted = await Crypto("s3cret", true);
            var decrypted = await Crypto(encrypted, false);
            // A provider unique id that has no row gives a refusal instead of a result.
            var unknown = await PostAsync(client, "ellano/crypto/platform/crypto", new { token = "s3cret", uniqueid = "no_such_provider", secretkey = "key-1", isencrypt = "true" }, succeeds: false);

            // The encrypted token has to differ from the input, and decrypting it with the same
            // key has to give the input back.
            Assert.NotEqual("s3cret", encrypted);
            Assert.Equal("s3cret", decrypted);
            // The unknown provider is reported with code "404".
            Assert.Equal("404", unknown.GetProperty("code").GetString());
        }
    }
}
