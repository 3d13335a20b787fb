/*
 * Exercises the doc type manager's import and export data APIs over HTTP against the shared
 * in-process program. Each test logs in as the admin and refreshes the manager's data APIs. It
 * then posts an XML doc type definition as a multipart upload. The outcome is checked either
 * through the export route or by querying the template tenant's database directly. The first test
 * reuses the fixed unique id 'books' on every run, while the second derives a fresh table name
 * from a GUID each time.
 */
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// The doc type manager's data APIs through the generic route's registry.
    /// </summary>
    [Collection("Program")]
    public class DocTypeTests
    {
        /// <summary>
        /// Route prefix for the doctypes module; each call appends the method name and its
        /// parameters as path segments, e.g. importdoctype/options.
        /// </summary>
        private const string DocTypes = "apis/v4/ellano/platform/doctypes/";
        private readonly ProgramFixture _program;

        public DocTypeTests(ProgramFixture program) => _program = program;

        [Fact]
        public async Task AnImportedDocTypeIsExportedWithItsColumns()
        {
            // Refreshing registers the DocTypeManager's methods in the tenant's data API registry,
            // so importdoctype and exportdoctype resolve through the generic route.
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.DocTypeManager");
            // The definition lists only title (STRING, length 100) and pages (INTEGER), with
            // bookid as an identity key, so any other column the export shows was added by the
            // import.
            var xml = """
                <?xml version="1.0" encoding="utf-8"?>
                <Doctype xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema">
                  <TableName>books</TableName><PrimaryKeyColumn>bookid</PrimaryKeyColumn><IsIdentity>true</IsIdentity>
                  <DocTypeUniqueId>books</DocTypeUniqueId><index>0</index>
                  <Columns>
                    <DataTableColumn><IndexNumber>1</IndexNumber><Length>100</Length><Name>title</Name><DataType>STRING</DataType><DocpropertyUniqueId>books_title</DocpropertyUniqueId><DocTypeUniqueId>books</DocTypeUniqueId></DataTableColumn>
                    <DataTableColumn><IndexNumber>2</IndexNumber><Length>0</Length><Name>pages</Name><DataType>INTEGER</DataType><DocpropertyUniqueId>books_pages</DocpropertyUniqueId><DocTypeUniqueId>books</DocTypeUniqueId></DataTableColumn>
                  </Columns>
                  <DoctypeRelation />
                </Doctype>
                """;
            // RequestTypeId is sent as a plain form field, and the XML as a file part named "file"
            // with a file name.
            var form = new MultipartFormDataContent { { new StringContent("3"), "RequestTypeId" }, { new StringContent(xml), "file", "books.xml" } };

            var imported = await Json(await client.PostAsync(DocTypes + "importdoctype/options", form));

            // The whole response is the assertion message, so a failed import shows the server's
            // own reason.
            Assert.True(0 == imported.GetProperty("status").GetInt32(), imported.ToString());
            // Exported with its columns and the system columns the import added, each of a stored data type.
            var doctype = TenantSql("select doctypeid from ellanoforms_doctypes where uniqueid = 'books'");
            // The doc type id is read from the tenant's ellanoforms_doctypes row by unique id;
            // installedappid 0 and isappdoctype false go in as the remaining path segments.
            var export = await Json(await client.GetAsync(DocTypes + $"exportdoctype/doctypeid/{doctype}/installedappid/0/isappdoctype/false"));
            Assert.True(0 == export.GetProperty("status").GetInt32(), export.ToString());
            // The result is XML text, matched by substring per column, so column order and any
            // extra columns do not affect the check.
            Assert.All(new[] { "title", "pages", "createdby", "versionguid", "statusid" }, c => Assert.Contains($"<Name>{c}</Name>", export.GetProperty("result").GetString()));
        }

        [Fact]
        public async Task TheSystemColumnsOfAnImportedDocTypeTakeNothingFromItsLastColumn()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.DocTypeManager");
            // A six-character hex suffix from a GUID gives a name such as isbns3f9a0c, which is
            // new on each run.
            var name = "isbns" + Guid.NewGuid().ToString("N")[..6];
            // The only column, isbn, is flagged IsUnique, so it is also the last column that the
            // system columns follow.
            var xml = $"""
                <Doctype><TableName>{name}</TableName><PrimaryKeyColumn>isbnid</PrimaryKeyColumn><IsIdentity>true</IsIdentity><DocTypeUniqueId>{name}</DocTypeUniqueId><Columns>
                <DataTableColumn><IndexNumber>1</IndexNumber><Length>20</Length><Name>isbn</Name><DataType>STRING</DataType><IsUnique>true</IsUnique><DocpropertyUniqueId>isbn</DocpropertyUniqueId><DocTypeUniqueId>{name}</DocTypeUniqueId></DataTableColumn>
                </Columns><DoctypeRelation /></Doctype>
                """;

            var imported = await Json(await client.PostAsync(DocTypes + "importdoctype/options", new MultipartFormDataContent { { new StringContent("3"), "RequestTypeId" }, { new StringContent(xml), "file", name + ".xml" } }));

            // string_agg joins the names of every property of this table flagged isunique; exactly
            // "isbn" passes, while "isbn,createdby" or null fails.
            Assert.True(0 == imported.GetProperty("status").GetInt32(), imported.ToString());
            // Only the isbn column is unique; createdby, versionguid and the other system columns are not.
            Assert.Equal("isbn", TenantSql("select string_agg(docpropertyname, ',') from ellanoforms_docproperties where proptablename = @t and isunique", ("t", name)));
        }
    }
}
