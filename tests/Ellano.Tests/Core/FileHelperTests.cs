/*
 * Checks the file helpers against settings placed in the shared configuration registry. One test
 * saves a file under a fresh temp folder and reads it back, both from disk and through the helper.
 * The other points the shared file service at an address with no scheme and expects a failed
 * answer rather than an exception.
 */
using Ellano.Configurations;
using Ellano.Helpers.FileHelper;
using Microsoft.Extensions.Configuration;
using Xunit;
using RequestFile = Ellano.Core.Helpers.Files.Requests.File;

namespace Ellano.Tests.Core
{
    public class FileHelperTests
    {
        /// <summary>
        /// Adds keys to the settings other tests have set, keeping theirs.
        /// </summary>
        public static void AddSettings(Dictionary<string, string> settings)
        {
            var builder = new ConfigurationBuilder();
            // The first test to run finds no configuration yet; otherwise the existing one is
            // layered first, so keys added here override the same keys set earlier.
            if (ConfigurationRegistry.Configuration != null) builder.AddConfiguration(ConfigurationRegistry.Configuration);
            ConfigurationRegistry.Config(builder.AddInMemoryCollection(settings).Build());
        }

        [Fact]
        public async Task SavesUnderFileDirectoryAndReadsBack()
        {
            // A new folder for each run keeps files from earlier runs out of the check.
            var directory = Path.Combine(Path.GetTempPath(), "ellano_test_disk_" + Guid.NewGuid().ToString("N"));
            AddSettings(new Dictionary<string, string> { ["FileDirectory"] = directory });
            var helper = new FileHelper();

            // The id passed as the second argument, 5, shows up as a folder in the returned
            // relative path, and the file lands under the configured folder's wwwroot.
            var path = await helper.SaveFileAsync(new RequestFile { FileName = "note.txt", Data = "signed by ann" }, 5);

            Assert.StartsWith("_files/documents/5/", path);
            Assert.Equal("signed by ann", File.ReadAllText(Path.Combine(directory, "wwwroot", path)));
            var read = await helper.GetBase64Async(path);
            Assert.Equal("signed by ann", System.Text.Encoding.UTF8.GetString(read.ByteData));
        }

        /// <summary>A file service address the client cannot call (no scheme) gives a failed answer, as an unreachable service does.</summary>
        [Fact]
        public async Task AFileServiceTheClientCannotCallAnswersNo()
        {
            AddSettings(new Dictionary<string, string> { ["FileProviderConfiguration:FTPServer"] = "files.example/" });
            var helper = new Ellano.Core.Helpers.SharedFileHelper();

            Assert.False(await helper.IsFileExistsAsync("_files/documents/5/note.txt"));
            Assert.Null(await helper.GetBase64Async("_files/documents/5/note.txt"));
        }
    }
}
