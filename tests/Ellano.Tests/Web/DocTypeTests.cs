using System.Text.Json;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// The doc type manager's data APIs through the generic route's registry.
    /// </summary>
    [Collection("Program")]
    public class DocTypeTests
    {
        private const string DocTypes = "apis/v4/ellano/platform/doctypes/";
        private readonly ProgramFixture _program;

        public DocTypeTests(ProgramFixture program) => _program = program;

        private async Task<HttpClient> RefreshedAsync()
        {
            var client = await _program.LoginAsAdminAsync();
            var manager = "Ellano.Platform.Forms.Managers.DocTypeManager, Ellano.Web.Server";
            var refresh = await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString(manager), null);
            var body = await refresh.Content.ReadAsStringAsync();
            Assert.True(refresh.IsSuccessStatusCode && body.Contains("\"errors\":null"), body);
            return client;
        }

        [Fact]
        public async Task RefreshingTheDocTypeManagerRegistersEveryOneOfItsDataApis()
        {
            await RefreshedAsync();
        }

        [Fact]
        public async Task AnImportedDocTypeCreatesItsTableWithItsColumnsAndIsExportedWithThem()
        {
            var client = await RefreshedAsync();
            var xml = """
                <?xml version="1.0" encoding="utf-8"?>
                <Doctype xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema">
                  <TableName>j4_books</TableName><PrimaryKeyColumn>bookid</PrimaryKeyColumn><IsIdentity>true</IsIdentity>
                  <DocTypeUniqueId>j4_books</DocTypeUniqueId><index>0</index>
                  <Columns>
                    <DataTableColumn><IndexNumber>1</IndexNumber><Length>100</Length><Name>title</Name><DataType>STRING</DataType><DocpropertyUniqueId>j4_books_title</DocpropertyUniqueId><DocTypeUniqueId>j4_books</DocTypeUniqueId></DataTableColumn>
                    <DataTableColumn><IndexNumber>2</IndexNumber><Length>0</Length><Name>pages</Name><DataType>INTEGER</DataType><DocpropertyUniqueId>j4_books_pages</DocpropertyUniqueId><DocTypeUniqueId>j4_books</DocTypeUniqueId></DataTableColumn>
                  </Columns>
                  <DoctypeRelation />
                </Doctype>
                """;
            var form = new MultipartFormDataContent { { new StringContent("3"), "RequestTypeId" }, { new StringContent(xml), "file", "j4_books.xml" } };

            var response = await client.PostAsync(DocTypes + "importdoctype/options", form);

            var body = await response.Content.ReadAsStringAsync();
            Assert.True(0 == JsonDocument.Parse(body).RootElement.GetProperty("status").GetInt32(), body);
            Assert.Equal(new[] { "bookid", "pages", "title" }, TableColumns("j4_books"));
            // Exported with its columns and the system columns the import added, each of a stored data type.
            var doctype = ProgramFixture.Sql(PlatformUtilityTests.TenantDb(), "select doctypeid from ellanoforms_doctypes where uniqueid = 'j4_books'");
            var export = JsonDocument.Parse(await client.GetStringAsync(DocTypes + $"exportdoctype/doctypeid/{doctype}/installedappid/0/isappdoctype/false")).RootElement;
            Assert.True(0 == export.GetProperty("status").GetInt32(), export.ToString());
            Assert.All(new[] { "title", "pages", "createdby", "versionguid", "statusid" }, c => Assert.Contains($"<Name>{c}</Name>", export.GetProperty("result").GetString()));
        }

        /// <summary>The columns of a table in the template tenant's database (the one named after the prefix).</summary>
        private static List<string> TableColumns(string table)
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, ProgramFixture.TemplatePrefix + "_10001"));
            connection.Open();
            using var command = new NpgsqlCommand("select column_name from information_schema.columns where table_name = @table and column_name in ('bookid', 'title', 'pages') order by 1", connection);
            command.Parameters.AddWithValue("table", table);
            using var reader = command.ExecuteReader();
            var columns = new List<string>();
            while (reader.Read()) columns.Add(reader.GetString(0));
            return columns;
        }
    }
}
