using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Documents and their files (034 FileManager) through the generic route.
    /// </summary>
    [Collection("Program")]
    public class FileTests
    {
        private const string Files = "apis/v4/ellano/platform/files/";
        private readonly ProgramFixture _program;

        public FileTests(ProgramFixture program) => _program = program;

        private static async Task<JsonElement> Json(HttpResponseMessage response)
            => JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

        /// <summary>The route gives the method's result as JSON text.</summary>
        private static JsonElement Result(JsonElement response)
            => JsonDocument.Parse(response.GetProperty("result").GetString()).RootElement;

        private async Task<HttpClient> RefreshedAsync()
        {
            var client = await _program.LoginAsAdminAsync();
            var manager = Uri.EscapeDataString("Ellano.Platform.Files.Managers.FileManager, Ellano.Web.Server");
            var refresh = await Json(await client.PostAsync("DataApi/RefreshDataApis/" + manager, null));
            Assert.True(0 == refresh.GetProperty("status").GetInt32(), refresh.ToString());
            return client;
        }

        [Fact]
        public async Task ADocumentSavedWithAFileIsReadBackWithItsContent()
        {
            var client = await RefreshedAsync();
            var content = Convert.ToBase64String("hello file"u8.ToArray());

            var saved = await Json(await client.PostAsJsonAsync(Files + "savedocument", new
            {
                DocumentName = "Contract",
                RefId = 7,
                DocFiles = new[] { new { DocumentFileName = "contract", FileType = "txt", FileData = content } }
            }));
            Assert.True(0 == saved.GetProperty("status").GetInt32(), saved.ToString());
            var documentId = Result(saved).GetProperty("DocumentId").GetInt64();

            var document = await Json(await client.GetAsync(Files + "getdocument/documentid/" + documentId));

            var file = Result(document).GetProperty("DocumentFiles")[0];
            var data = await Json(await client.GetAsync(Files + "getbase64documentfile/documentfileid/" + file.GetProperty("DocumentFileId").GetInt64()));

            Assert.Equal("Contract", Result(document).GetProperty("DocumentName").GetString());
            Assert.Equal("txt", file.GetProperty("DocumentTypeName").GetString());
            Assert.Equal(content, Result(data).GetProperty("FileData").GetString());
        }
    }
}
