/*
 * Drives the program's portability routes over HTTP and checks their effects directly in the
 * tenant databases. StockFormAsync imports a stock doc type and its form once and links a freshly
 * registered child tenant under the admin's tenant. StockProviderAsync builds on that form to save
 * a CSV import provider. Both cache their ids in static fields behind one semaphore, so tests in
 * the collection share them in whichever order they run. Every test logs in as the admin, posts
 * files or JSON, then reads the database, polling through WaitForAsync where the work finishes in
 * the background.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Imports through AccountController's Account/Import/{ProviderType}, and PortabilityManager's
    /// CSV import into a doc type's form and export on the generic route.
    /// </summary>
    [Collection("Program")]
    public class PortabilityTests
    {
        /// <summary>
        /// Relative route prefix for the portability manager's generic API; the tests append
        /// "save", "import/...", "export/" and the like.
        /// </summary>
        private const string Portability = "apis/v4/ellano/platform/portability/";
        /// <summary>
        /// One permit guards both cached ids. SemaphoreSlim is not reentrant, so StockProviderAsync
        /// lets StockFormAsync take and release the permit before taking it itself; waiting while
        /// already holding it would hang.
        /// </summary>
        private static readonly SemaphoreSlim Once = new(1, 1);
        /// <summary>
        /// Static because xUnit builds a new class instance per test; 0 means the form or provider
        /// has not been made yet in this process.
        /// </summary>
        private static long _formId, _providerId;
        /// <summary>
        /// Database name of the child tenant, set only by the first StockFormAsync run and kept for
        /// the child-tenant check.
        /// </summary>
        private static string _childDb;
        private readonly ProgramFixture _program;

        public PortabilityTests(ProgramFixture program) => _program = program;

        /// <summary>
        /// The three managers whose data APIs these tests call; each refresh asserts success in the
        /// fixture.
        /// </summary>
        private Task<HttpClient> RefreshedAsync() => _program.RefreshedAsync(
            "Ellano.Platform.Portability.Managers.PortabilityManager", "Ellano.Platform.Forms.Managers.DocTypeManager", "Ellano.Platform.DataSources.Managers.DataApiManager");

        /// <summary>Polls a query on the tenant's database until it gives a value (the jobs run in the background).</summary>
        private static async Task<object> WaitForAsync(string sql)
        {
            // Up to 60 checks with a 500 ms delay after each, about 30 seconds, before giving up.
            for (var i = 0; i < 60; i++, await Task.Delay(500))
                if (TenantSql(sql) is { } value and not DBNull) return value;
            // The message is the query that never produced a value.
            throw new TimeoutException(sql);
        }

        /// <summary>
        /// The doc type stock (item, shelf) through importdoctype, then its form through
        /// Account/Import/form, which imports it into each connected tenant: the admin's own and a child
        /// tenant registered after the doc type and app (its database is a copy of the template tenant's).
        /// The program writes a registered tenant's parent as the registering identity's tenant, which is 0
        /// on every registration path (all anonymous), so the test links the child to the admin's tenant.
        /// </summary>
        private async Task<long> StockFormAsync(HttpClient client)
        {
            await Once.WaitAsync();
            try
            {
                // A second caller, or any later test, gets the cached id without importing again.
                if (_formId != 0) return _formId;
                var docType = """
                    <?xml version="1.0" encoding="utf-8"?>
                    <Doctype><TableName>stock</TableName><PrimaryKeyColumn>stockid</PrimaryKeyColumn><IsIdentity>true</IsIdentity><DocTypeUniqueId>stock</DocTypeUniqueId><index>0</index>
                      <Columns>
                        <DataTableColumn><IndexNumber>1</IndexNumber><Length>100</Length><Name>item</Name><DataType>STRING</DataType><DocpropertyUniqueId>item</DocpropertyUniqueId><DocTypeUniqueId>stock</DocTypeUniqueId></DataTableColumn>
                        <DataTableColumn><IndexNumber>2</IndexNumber><Length>10</Length><Name>shelf</Name><DataType>STRING</DataType><DocpropertyUniqueId>shelf</DocpropertyUniqueId><DocTypeUniqueId>stock</DocTypeUniqueId></DataTableColumn>
                      </Columns><DoctypeRelation />
                    </Doctype>
                    """;
                // The doc type XML goes up as a multipart file next to a RequestTypeId field.
                var imported = await client.PostAsync("apis/v4/ellano/platform/doctypes/importdoctype/options",
                    new MultipartFormDataContent { { new StringContent("3"), "RequestTypeId" }, { new StringContent(docType), "file", "stock.xml" } });
                // On failure the assertion message carries the response body.
                Assert.True(imported.IsSuccessStatusCode, await imported.Content.ReadAsStringAsync());
                // The form belongs to an app (its doc type is linked to the app on save).
                TenantSql("insert into ellano_installedapps (apptitle, uniqueid) values ('Stock', 'stock_app')");
                // Returns the registering owner's e-mail, which the next query matches against
                // ellanocommon_users.
                var owner = await TenantTests.RegisterTenantAsync(_program);
                // The owner's tenant, found through the user-to-tenant link in the common
                // database.
                var child = Convert.ToInt64(Sql(CommonDb, "select ut.tenantid from ellanocommon_usertenants ut join ellanocommon_users u on u.username = ut.ellanoid where u.email = @u", ("u", owner)));
                // The smallest tenant id is the admin's tenant, the same one TenantDb picks by
                // default. This link must exist before the form import, because the import goes
                // only to connected tenants.
                Sql(CommonDb, $"update ellanocommon_connectedtenants set parenttenantid = (select min(tenantid) from ellanocommon_tenants) where childtenantid = {child}");
                _childDb = TenantDb(child);
                // Format slots: {0} property name, {1} row index, {2} control suffix, {3}
                // IsRequired. Because item is required, an empty Item cell fails validation in the
                // bad-row test.
                var property = "<FormPropertyExport><FormUniqueId>stock_form</FormUniqueId><DocPropertyUniqueId>{0}</DocPropertyUniqueId><DoctypeUniqueId>stock</DoctypeUniqueId>" +
                    "<RowIndex>{1}</RowIndex><LabelName>{0}</LabelName><FormPropertyName>{0}</FormPropertyName><PropertyType>0</PropertyType><ControlUniqueId>Ellano_Platform_Forms_Forms_Control_{2}</ControlUniqueId><IsRequired>{3}</IsRequired></FormPropertyExport>";
                // {0} is both the control name and the suffix of its unique id, so it must match
                // the {2} values used for the properties.
                var control = "<ControlExport><ControlName>{0}</ControlName><ControlUniqueId>Ellano_Platform_Forms_Forms_Control_{0}</ControlUniqueId><InstalledAppUniquids /></ControlExport>";
                // Three properties: stockid as a hidden field at row 0, item as a required
                // textbox, shelf as an optional textbox.
                var form = $"""
                    <?xml version="1.0" encoding="utf-8"?>
                    <FormExport><FormName>Stock</FormName><DocTypeUniqueId>stock</DocTypeUniqueId><FormUniqueId>stock_form</FormUniqueId><FormTypeId>None</FormTypeId><FormAppUniqueId>stock_app</FormAppUniqueId>
                      <Sections><SectionExport><FormUniqueId>stock_form</FormUniqueId><SectionName>Main</SectionName><FormPropertiesList>
                        {string.Format(property, "stockid", 0, "HiddenField", "false")}{string.Format(property, "item", 1, "Textbox", "true")}{string.Format(property, "shelf", 2, "Textbox", "false")}
                      </FormPropertiesList></SectionExport></Sections><Controls>{string.Format(control, "Textbox")}{string.Format(control, "HiddenField")}</Controls><ActionProviders />
                    </FormExport>
                    """;
                var response = await client.PostAsync("Account/Import/form", new MultipartFormDataContent { { new StringContent(form), "file", "stock_form.xml" } });
                Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
                // The form is created in the background, so its id is polled for and cached in the
                // same step.
                return _formId = Convert.ToInt64(await WaitForAsync("select formid from ellanoforms_forms where formuniqueid = 'stock_form'"));
            }
            finally { Once.Release(); }
        }

        /// <summary>A provider (portability/save) importing the CSV columns Item and Shelf into the stock form.</summary>
        private async Task<long> StockProviderAsync(HttpClient client)
        {
            // Must run before Once.WaitAsync below, or it would wait on the permit this method
            // holds.
            var formId = await StockFormAsync(client);
            await Once.WaitAsync();
            try
            {
                if (_providerId != 0) return _providerId;
                // Looks up the form property id of one stock column by its name on this form.
                long Property(string name) => Convert.ToInt64(TenantSql($"select formpropertyid from ellanoforms_formproperties where formid = {formId} and formpropertyname = '{name}'"));
                // Each CSV header must equal a ColumnName here; Item maps to the item property and
                // Shelf to shelf.
                var saved = await client.PostAsJsonAsync(Portability + "save", new
                {
                    PortabilityProviderName = "Stock", UniqueId = "stock_import", ExecutionTypeId = 3,
                    ConnectedForms = new[] { new { FormId = formId, Index = 0 } },
                    ImportColumns = new[] { new { ColumnName = "Item", FormId = formId, FormPropertyId = Property("item") }, new { ColumnName = "Shelf", FormId = formId, FormPropertyId = Property("shelf") } },
                });
                // Result parses the string result into JSON before the id is read.
                return _providerId = Result(await Json(saved)).GetProperty("PortabilityProviderId").GetInt64();
            }
            finally { Once.Release(); }
        }

        [Fact]
        public async Task CsvRowsAreImportedIntoTheDocType()
        {
            var client = await RefreshedAsync();
            var id = await StockProviderAsync(client);

            // Three data rows under the Item,Shelf header.
            var import = await ImportAsync(client, "stock.csv", "Item,Shelf\nPen,A1\nInk,B2\nPad,C3\n", id);

            // The immediate answer only says the import was queued.
            Assert.Equal("You will get notification once data imported", import.GetProperty("message").GetString());
            // `having count(*) = 3` keeps the result null until all three rows exist, so the wait
            // covers the whole import. Ordering by stockid gives insertion order: "Pen A1,Ink
            // B2,Pad C3".
            Assert.Equal("Pen A1,Ink B2,Pad C3", await WaitForAsync("select string_agg(item || ' ' || shelf, ',' order by stockid) from stock where item in ('Pen', 'Ink', 'Pad') having count(*) = 3"));
        }

        /// <summary>The master data import (importallmasterdata) imports each provider its list names from the CSV of its name beside the list; an import that goes through answers success.</summary>
        [Fact]
        public async Task TheMasterDataImportTakesEachProvidersCsvBesideItsList()
        {
            var client = await RefreshedAsync();
            await StockProviderAsync(client);
            // A new folder under wwwroot/_files/masterdata for each run, so leftover files from
            // earlier runs are never picked up.
            var folder = Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "_files", "masterdata", Guid.NewGuid().ToString("N"))).FullName;
            // The order file lists the provider by its name, Stock; the CSV beside it must be
            // named Stock.csv.
            File.WriteAllText(Path.Combine(folder, "masterdata.xml"), "<ArrayOfImportMasterDataOrder><ImportMasterDataOrder><Index>1</Index><PortabilityName>Stock</PortabilityName></ImportMasterDataOrder></ArrayOfImportMasterDataOrder>");
            File.WriteAllText(Path.Combine(folder, "Stock.csv"), "Item,Shelf\nJar,F6\n");
            // Sets the order file's name, masterdata.xml, in the settings.
            Core.FileHelperTests.AddSettings(new Dictionary<string, string> { ["ExportFilePath:MasterDataFilePath"] = "masterdata.xml" });

            var import = await Json(await client.PostAsJsonAsync(Portability + "importallmasterdata", new Dictionary<string, string> { ["Path"] = folder }));

            // Read without polling, so the row must already be in place when the request returns.
            Assert.Equal("Jar", TenantSql("select item from stock where shelf = 'F6'"));
            Assert.True(0 == import.GetProperty("status").GetInt32(), import.ToString());
        }

        /// <summary>A row failing the form's validation is rolled back and logged under the import; the other rows go in.</summary>
        [Fact]
        public async Task ARowWithABadValueIsLoggedAndTheOthersAreImported()
        {
            var client = await RefreshedAsync();
            var id = await StockProviderAsync(client);

            // The first data row has an empty Item, which breaks the required rule; the second row
            // is valid.
            await ImportAsync(client, "bad.csv", "Item,Shelf\n,Z9\nCup,D4\n", id);

            // Waits for the import record of bad.csv to reach status 4.
            var importId = await WaitForAsync("select importid from ellanoportable_imports where importfilepath like '%/bad.csv' and importstatusid = 4");
            // Only the one bad row is counted.
            Assert.Equal(1, TenantSql($"select errorcount from ellanoportable_imports where importid = {importId}"));
            // The Z9 row was rolled back, so only the Cup row remains.
            Assert.Equal("Cup D4", TenantSql("select string_agg(item || ' ' || shelf, ',') from stock where shelf in ('Z9', 'D4')"));
            // Log items are looked up by the import id: page 0, 10 rows.
            var logs = await GetAsync(client, $"ellano/platform/dataapis/getapilogitems/refid/{importId}/page/0/rows/10");
            var log = await GetAsync(client, "ellano/platform/dataapis/getapilogitem/" + logs[0].GetProperty("ApiLogItemId").GetString());
            // RowId 1 is the first data row after the header.
            Assert.Equal("RowId 1 --item is Required", log.GetProperty("ExceptionMessage").GetString());
        }

        /// <summary>The documents check of a CSV sent alone, for a provider whose form takes no documents.</summary>
        [Fact]
        public async Task ACsvWithoutDocumentsPassesTheDocumentsCheck()
        {
            var client = await RefreshedAsync();
            var id = await StockProviderAsync(client);
            var file = new MultipartFormDataContent { { new StringContent("Item,Shelf\nMug,E5\n"), "file", "shelves.csv" } };

            // The date format travels in the route with @ in place of the separators.
            var json = await Json(await client.PostAsync(Portability + $"validatedocuments/id/{id}/dateformat/dd@MM@yyyy", file));

            Assert.Equal("Success", json.GetProperty("message").GetString());
        }

        [Fact]
        public async Task AZipSentWithoutACsvIsRefused()
        {
            var client = await RefreshedAsync();
            var id = await StockProviderAsync(client);

            // Only a .zip part with the body "PK" is sent, with no CSV beside it.
            var import = await ImportAsync(client, "documents.zip", "PK", id);

            Assert.Equal("No data found", import.GetProperty("message").GetString());
        }

        /// <summary>A flat-table provider (execution type 4) renamed onto an existing table leaves that table's rows alone.</summary>
        [Fact]
        public async Task RenamingAFlatTableKeepsATableOfTheNewName()
        {
            var client = await RefreshedAsync();
            var formId = await StockFormAsync(client);
            var item = Convert.ToInt64(TenantSql($"select formpropertyid from ellanoforms_formproperties where formid = {formId} and formpropertyname = 'item'"));
            // A table that already exists under the target name, holding one row.
            TenantSql("create table kept_stock (pkid bigint); insert into kept_stock values (1)");
            // Id 0 saves a new provider; passing the saved id saves over that provider.
            object Provider(long id, string table) => new
            {
                PortabilityProviderId = id, PortabilityProviderName = "Flat Stock", UniqueId = "flat_stock_import", ExecutionTypeId = 4, FlatTableName = table,
                ConnectedForms = new[] { new { FormId = formId, Index = 0 } }, ImportColumns = new[] { new { ColumnName = "Item", FormId = formId, FormPropertyId = item } },
            };
            var saved = Result(await Json(await client.PostAsJsonAsync(Portability + "save", Provider(0, "flat_stock"))));

            // Renames the flat table to kept_stock, which already exists.
            await client.PostAsJsonAsync(Portability + "save", Provider(saved.GetProperty("PortabilityProviderId").GetInt64(), "kept_stock"));

            // The row inserted beforehand is still there.
            Assert.Equal(1L, TenantSql("select count(*) from kept_stock"));
        }

        [Fact]
        public async Task TheExportIsAFileOfTheProvidersColumns()
        {
            var client = await RefreshedAsync();
            var id = await StockProviderAsync(client);

            // The export gives a file object whose FileData is base64 text.
            var file = Result(await Json(await client.GetAsync(Portability + "export/" + id)));

            Assert.Equal("Stock", file.GetProperty("FileName").GetString());
            // Decoded and trimmed, the file is just the provider's header line.
            Assert.Equal("Item,Shelf", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(file.GetProperty("FileData").GetString())).Trim());
        }

        [Fact]
        public async Task AFormImportedFromAFileIsCreatedInTheConnectedTenants()
        {
            var client = await RefreshedAsync();

            var formId = await StockFormAsync(client);

            // All three form properties link to a doc property.
            Assert.Equal(3L, TenantSql($"select count(*) from ellanoforms_formproperties where formid = {formId} and docpropertyid <> 0"));
            // nullif turns a zero count into null, read as DBNull, so the loop below keeps polling
            // until the child has properties.
            const string childProperties = "select nullif(count(*), 0) from ellanoforms_formproperties p join ellanoforms_forms f on f.formid = p.formid where f.formuniqueid = 'stock_form' and p.docpropertyid <> 0";
            // The child tenant receives the form in the background.
            for (var i = 0; i < 60 && Sql(_childDb, childProperties) is DBNull; i++) await Task.Delay(500);
            Assert.Equal(3L, Sql(_childDb, childProperties));
        }

        [Fact]
        public async Task AnImportWithNoFileIsRefused()
        {
            var client = await _program.LoginAsAdminAsync();

            // A plain empty body with no multipart file part.
            var json = await Json(await client.PostAsync("Account/Import/form", new StringContent("")));

            // The code comes back as the string "417".
            Assert.Equal("417", json.GetProperty("code").GetString());
            Assert.Equal("File Not Found", json.GetProperty("message").GetString());
        }

        /// <summary>
        /// The data import (PortabilityManager "import" on the generic route, file uploaded with the
        /// request) takes CSV (and a zip of documents) only, and a provider with no connected form imports
        /// nothing.
        /// </summary>
        [Fact]
        public async Task TheDataImportTakesACsvForAProviderWithForms()
        {
            // Only PortabilityManager is refreshed; the default provider id 999 is used.
            var client = await _program.RefreshedAsync("Ellano.Platform.Portability.Managers.PortabilityManager");

            // Both calls send the default CSV text; only the file extension differs.
            var workbook = await ImportAsync(client, "stock.xlsx");
            var csv = await ImportAsync(client, "stock.csv");

            Assert.Equal("Please check file formats", workbook.GetProperty("message").GetString());
            // Provider id 999 has no connected forms.
            Assert.Equal("Connected Forms are empty", csv.GetProperty("message").GetString());
        }

        /// <summary>
        /// Account/Refresh/controls refreshes the controls (Execute → FormManager.RefreshControlsAsync) in
        /// each connected tenant in the background: a missing control is made again; an unknown type is refused.
        /// </summary>
        [Fact]
        public async Task ARefreshOfControlsMakesAMissingControlAgain()
        {
            var client = await _program.LoginAsAdminAsync();
            const string color = "select controlname from ellanoforms_controls where controluniqueid = 'Ellano_Company_Forms_Forms_Control_Color'";
            // Deletes the Color control so the refresh has to make it again.
            TenantSql("delete from ellanoforms_controls where controluniqueid = 'Ellano_Company_Forms_Forms_Control_Color'");

            var refresh = await client.GetFromJsonAsync<JsonElement>("Account/Refresh/Controls");
            var unknown = await client.GetFromJsonAsync<JsonElement>("Account/Refresh/nosuchtype");

            Assert.Equal("Controls Refresh initiated successfully !. You'll be notified !!", refresh.GetProperty("message").GetString());
            // The refresh runs in the background, so the recreated control is polled for.
            Assert.Equal("ColorPicker", await WaitForAsync(color));
            Assert.Equal("No Refresh Method Found", unknown.GetProperty("message").GetString());
        }

        /// <summary>
        /// Defaults: a two-column CSV and provider id 999.
        /// </summary>
        private static async Task<JsonElement> ImportAsync(HttpClient client, string fileName, string csv = "Item,Quantity\nPen,3\n", long id = 999)
        {
            var file = new MultipartFormDataContent();
            file.Add(new StringContent(csv), "file", fileName);
            // The file goes in the multipart field "file", next to the provider id and date format
            // in the route.
            return await Json(await client.PostAsync(Portability + $"import/id/{id}/dateformat/dd@MM@yyyy", file));
        }
    }
}
