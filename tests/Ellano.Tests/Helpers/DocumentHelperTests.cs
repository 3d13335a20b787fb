using Ellano.Core.Helpers;
using Xunit;
using System.Data;
using Ellano.Configurations;
using Ellano.Dependency;
using Microsoft.Extensions.Configuration;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;

namespace Ellano.Tests.Helpers
{
    public class DocumentHelperTests
    {
        private static readonly string root = Path.Combine(Path.GetTempPath(), "ellano-j16-" + Guid.NewGuid().ToString("N"));
        private static readonly object started = Start();

        // The settings are global and other tests set theirs, so each test sets them again.
        public DocumentHelperTests()
        {
            Configure();
        }

        // The container is filled the way the program's start fills it.
        private static object Start()
        {
            Configure();
            DependencyConfig.Register();
            // The local file helper, as StartupBase registers it when FileProvider is not "1".
            DependencyConfig.GetContainer().RegisterType<IFileHelper, Ellano.Helpers.FileHelper.FileHelper>();
            return null;
        }

        // The program's settings with the file root on this machine.
        private static void Configure()
        {
            ConfigurationRegistry.Config(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["FileProvider"] = "2",
                ["FileDirectory"] = root,
            }).Build());
        }

        [Fact]
        public async Task CsvFileIsReadIntoATableUnderItsHeaderNames()
        {
            Directory.CreateDirectory(Path.Combine(root, "wwwroot", "_files", "import"));
            System.IO.File.WriteAllText(Path.Combine(root, "wwwroot", "_files", "import", "stock.csv"), "Name,Qty\nApple,42\n\"Pear, green\",7\n");

            var table = await ExcelHelper.ToDataTableAsync("_files/import/stock.csv");

            Assert.Equal(new[] { "Name", "Qty" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "Apple 42", "Pear, green 7" }, table.Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["Qty"]));
        }

        // The strings the pages show, in the order the content streams draw them.
        internal static List<string> PdfStrings(string path)
        {
            using var document = PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import);
            return document.Pages.Cast<PdfSharp.Pdf.PdfPage>().SelectMany(p => ContentReader.ReadContent(p).OfType<COperator>())
                .Where(o => o.OpCode.Name == "Tj").Select(o => ((CString)o.Operands[0]).Value).ToList();
        }
    }
}
