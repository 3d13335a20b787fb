using System.Text.Json;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Imports through 050 AccountController's Account/Import/{ProviderType}.
    /// </summary>
    [Collection("Program")]
    public class PortabilityTests
    {
        private readonly ProgramFixture _program;

        public PortabilityTests(ProgramFixture program) => _program = program;

        [Fact]
        public async Task AnImportWithNoFileIsRefused()
        {
            var client = await _program.LoginAsAdminAsync();

            var response = await client.PostAsync("Account/Import/form", new StringContent(""));

            using var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
            Assert.Equal("417", json.RootElement.GetProperty("code").GetString());
            Assert.Equal("File Not Found", json.RootElement.GetProperty("message").GetString());
        }

        /// <summary>
        /// The data import (037 PortabilityManager "import" on the generic route, file uploaded with the
        /// request) takes CSV (and a zip of documents) only, and a provider with no connected form imports
        /// nothing.
        /// </summary>
        [Fact]
        public async Task TheDataImportTakesACsvForAProviderWithForms()
        {
            var client = await _program.LoginAsAdminAsync();
            await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString("Ellano.Platform.Portability.Managers.PortabilityManager, Ellano.Web.Server"), null);

            var workbook = await ImportAsync(client, "stock.xlsx");
            var csv = await ImportAsync(client, "stock.csv");

            Assert.Equal("Please check file formats", workbook.GetProperty("message").GetString());
            Assert.Equal("Connected Forms are empty", csv.GetProperty("message").GetString());
        }

        private static async Task<JsonElement> ImportAsync(HttpClient client, string fileName)
        {
            var file = new MultipartFormDataContent();
            file.Add(new StringContent("Item,Quantity\nPen,3\n"), "file", fileName);
            var response = await client.PostAsync("apis/v4/ellano/platform/portability/import/id/999/dateformat/dd@MM@yyyy", file);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }
    }
}
