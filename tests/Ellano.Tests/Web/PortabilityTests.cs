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
    }
}
