using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Data sources and data lists through the generic route (027 DataListManager).
    /// </summary>
    [Collection("Program")]
    public class DataListTests
    {
        private const string Platform = "apis/v4/ellano/platform/";
        private readonly ProgramFixture _program;

        public DataListTests(ProgramFixture program) => _program = program;

        private Task<HttpClient> RefreshedAsync() =>
            DataApiTests.RefreshedAsync(_program, "Ellano.Platform.DataSources.Managers.DataListManager");

        private static string GetData(string query) =>
            Platform + "datalist/getdata/querystring/" + Uri.EscapeDataString(query) + "/iscommon/false/datasourceid/1";

        [Fact]
        public async Task GetDataRunsTheQueryFromTheUrlParametersAndRefusesWrites()
        {
            var client = await RefreshedAsync();

            var (status, result, body) = await DataApiTests.ReadAsync(await client.GetAsync(
                GetData("select uniqueid from ellanodatasources_dataapis where modulename = 'datalist' order by uniqueid")));

            Assert.True(0 == status, body);
            Assert.Equal(new[] { "uniqueid" }, result.GetProperty("columns").EnumerateArray().Select(c => c.GetString()));
            Assert.Equal(new[] { "ellano_datasources_datalist_buildquery", "ellano_datasources_datalist_getdata", "ellano_datasources_datalist_getdatafromapi", "ellano_datasources_datalist_getdatalistcolumns" },
                result.GetProperty("rows").EnumerateArray().Select(r => r[0].GetString()));

            var refused = await client.GetAsync(GetData("delete from ellanodatasources_dataapis"));
            Assert.Contains("can not perform write operations", await refused.Content.ReadAsStringAsync());
        }
    }
}
