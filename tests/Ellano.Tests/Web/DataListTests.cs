/*
 * Tests for running, saving and building data list queries over the platform's HTTP route, each
 * starting from a client that the shared Program fixture returns after refreshing the data list
 * manager. GetData puts a raw SQL string into the getdata URL, and two tests use it to show that
 * reads run while a write statement is refused. Other tests save a list and read it back, build
 * queries from picked tables and properties, refresh every provider's lists, and look up a data
 * source by its derived unique id. The GetAsync, PostAsync and TenantSql helpers come from
 * ProgramFixture through the static import.
 */
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Data sources and data lists through the generic route (DataListManager).
    /// </summary>
    [Collection("Program")]
    public class DataListTests
    {
        /// <summary>
        /// Relative route prefix for every request here; the raw client call in the write-refusal
        /// test adds "apis/v4/" in front of it itself.
        /// </summary>
        private const string Platform = "ellano/platform/";
        private readonly ProgramFixture _program;

        public DataListTests(ProgramFixture program) => _program = program;

        /// <summary>
        /// Each test calls this first so the data list manager's routes are registered in the
        /// tenant before any request.
        /// </summary>
        private Task<HttpClient> RefreshedAsync() => _program.RefreshedAsync("Ellano.Platform.DataSources.Managers.DataListManager");

        /// <summary>
        /// The SQL travels as a single path segment, so Uri.EscapeDataString encodes its spaces,
        /// quotes and equals signs, e.g. "select 1" becomes "select%201". The list is never common
        /// and always reads data source 1.
        /// </summary>
        private static string GetData(string query) =>
            Platform + "datalist/getdata/querystring/" + Uri.EscapeDataString(query) + "/iscommon/false/datasourceid/1";

        [Fact]
        public async Task GetDataRunsTheQueryFromTheUrlParametersAndRefusesWrites()
        {
            var client = await RefreshedAsync();

            var result = await GetAsync(client, GetData("select uniqueid from ellanodatasources_dataapis where modulename = 'datalist' order by uniqueid"));

            Assert.Equal(new[] { "uniqueid" }, result.GetProperty("columns").EnumerateArray().Select(c => c.GetString()));
            // The order is fixed by the query's own "order by uniqueid", so the sequence
            // comparison is stable; the single column holds the four datalist API ids.
            Assert.Equal(new[] { "ellano_datasources_datalist_buildquery", "ellano_datasources_datalist_getdata", "ellano_datasources_datalist_getdatafromapi", "ellano_datasources_datalist_getdatalistcolumns" },
                result.GetProperty("rows").EnumerateArray().Select(r => r[0].GetString()));

            // The refusal is checked on the response body text, not on its status code.
            var refused = await client.GetAsync("apis/v4/" + GetData("delete from ellanodatasources_dataapis"));
            Assert.Contains("can not perform write operations", await refused.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task GetDataReadsAColumnWhoseNameHoldsAWriteWord()
        {
            var client = await RefreshedAsync();

            // The column lastupdatedby contains the word "update", and the select must still run
            // instead of being taken for a write.
            var result = await GetAsync(client, GetData("select uniqueid, lastupdatedby from ellanodatasources_dataapis where uniqueid = 'ellano_datasources_datalist_getdata'"));

            Assert.Equal(new[] { "uniqueid", "lastupdatedby" }, result.GetProperty("columns").EnumerateArray().Select(c => c.GetString()));
            Assert.Equal("ellano_datasources_datalist_getdata", result.GetProperty("rows")[0][0].GetString());
        }
    
        [Fact]
        public async Task ADataListOverATableIsSavedReadBackAndItsQueryBuilt()
        {
            var client = await RefreshedAsync();

            var saved = await PostAsync(client, Platform + "datalists/savedatalist", new
            {
                DataListName = "Registered apis",
                UniqueId = "test_registered_apis",
                DataSourceId = 1,
                QueryString = "select dataapiid, uniqueid, modulename from ellanodatasources_dataapis",
                IsFromUI = true
            });
            // On save, the column list between "select" and "from" is replaced by the {{columns}}
            // placeholder in ReplaceQueryString.
            Assert.Equal("select {{columns}} from ellanodatasources_dataapis", saved.GetProperty("ReplaceQueryString").GetString());

            var read = await GetAsync(client, Platform + "datalists/get/uniqueid/test_registered_apis");
            Assert.Equal(saved.GetProperty("DataListId").GetInt64(), read.GetProperty("DataListId").GetInt64());
            // ColumnString keeps the exact text that was cut out, including the spaces on either
            // side of it.
            Assert.Equal(" dataapiid, uniqueid, modulename ", read.GetProperty("ColumnString").GetString());

            // The builder writes the list's query from the tables and properties picked, and runs it.
            var built = await PostAsync(client, Platform + "datalist/buildquery", new
            {
                datalistid = read.GetProperty("DataListId").GetInt64(),
                DocProperties = new[] { new { DocTypeTableName = "ellanodatasources_dataapis", DocPropertyName = "modulename" } },
                DocTables = new[] { new { DocTypeTableName = "ellanodatasources_dataapis" } },
                ConditionGroups = Array.Empty<object>(),
                DataListJoins = Array.Empty<object>()
            });
            // With no alias, the builder qualifies each picked property with its table name.
            Assert.Equal("select ellanodatasources_dataapis.modulename from ellanodatasources_dataapis", built.GetProperty("QueryString").GetString());
            // The built query is also run, and one of its rows is the "datalist" module name.
            Assert.Contains(built.GetProperty("QueryData").GetProperty("rows").EnumerateArray(), r => r[0].GetString() == "datalist");
        }

        [Fact]
        public async Task AQueryBuiltOnAnAliasedTableNamesItByItsAlias()
        {
            var client = await RefreshedAsync();

            var built = await PostAsync(client, Platform + "datalist/buildquery", new
            {
                DocProperties = new[] { new { DocTypeTableName = "ellanodatasources_dataapis", DocTableAliasName = "d", DocPropertyName = "modulename" } },
                DocTables = new[] { new { DocTypeTableName = "ellanodatasources_dataapis", AliasName = "d" } },
                ConditionGroups = Array.Empty<object>(),
                DataListJoins = Array.Empty<object>()
            });
            // With alias "d", columns are written as d.column and the table as
            // "ellanodatasources_dataapis as d". This request carries no datalistid.
            Assert.Equal("select d.modulename from ellanodatasources_dataapis as d", built.GetProperty("QueryString").GetString());
            Assert.Contains(built.GetProperty("QueryData").GetProperty("rows").EnumerateArray(), r => r[0].GetString() == "datalist");
        }

        [Fact]
        public async Task TheRefreshSavesEveryProvidersDataList()
        {
            var client = await RefreshedAsync();

            // The refresh is posted with succeeds: false, and its status of 0 is checked here
            // instead.
            Assert.Equal(0, (await PostAsync(client, Platform + "datasources/refreshdatalists", new { }, succeeds: false)).GetProperty("status").GetInt32());

            var lists = await GetAsync(client, Platform + "datalists/getall");
            // ToDictionary throws if two lists share a name, so this step also requires list names
            // to be unique.
            var byName = lists.EnumerateArray().ToDictionary(l => l.GetProperty("DataListName").GetString(), l => l);
            // A document collection (the API log) and a SQL query over a table.
            Assert.Equal(2, byName["ApiLogItems"].GetProperty("DataSourceId").GetInt64());
            // The joined query is kept whole, with only its column list replaced by the
            // placeholder.
            Assert.Equal("select {{columns}} from ellanosync_appsyncsettings inner join ellanoforms_doctypes on ellanosync_appsyncsettings.fromdoctypeid = ellanoforms_doctypes.doctypeid",
                byName["AppSyncSettings"].GetProperty("ReplaceQueryString").GetString());
        }
    
        [Fact]
        public async Task ASavedDataSourceIsFoundByTheUniqueIdItsNameGives()
        {
            var client = await RefreshedAsync();

            // Only a name and a user are sent; the saved source's unique id is derived from the
            // name.
            Assert.Equal(0, (await PostAsync(client, Platform + "datasources/savedatasource", new { DataSourceName = "Warehouse", UserId = "reader" }, succeeds: false)).GetProperty("status").GetInt32());

            // Trace: the name "Warehouse" gives the unique id "EllanoDataSources_Warehouse", which
            // finds the same source again.
            var read = await GetAsync(client, Platform + "datasources/get/uniqueid/EllanoDataSources_Warehouse");
            Assert.Equal("Warehouse", read.GetProperty("DataSourceName").GetString());
            // The lookup by numeric id has to agree with the lookup by unique id.
            var byId = await GetAsync(client, Platform + "datasources/get/" + read.GetProperty("DataSourceId").GetInt64());
            Assert.Equal("Warehouse", byId.GetProperty("DataSourceName").GetString());
        }
    }
}
