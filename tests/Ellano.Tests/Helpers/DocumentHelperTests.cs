using Ellano.Core.Helpers;
using Xunit;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Ellano.Configurations;
using Ellano.Core.Helpers.Requests;
using Ellano.Dependency;
using Microsoft.Extensions.Configuration;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;

namespace Ellano.Tests.Helpers
{
    public class DocumentHelperTests
    {
        [Fact]
        public void QRCodeIsAnInlinePngDataUri()
        {
            var uri = QRCodeHelper.GenerateQRCode("https://127.0.0.1/invite/42");

            Assert.StartsWith("data:image/png;base64,", uri);
            var png = Convert.FromBase64String(uri.Substring("data:image/png;base64,".Length));
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
        }
        private static readonly string root = Path.Combine(Path.GetTempPath(), "ellano-j16-" + Guid.NewGuid().ToString("N"));
        private static readonly TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
        private static readonly object started = Start();

        // The settings are global and other tests set theirs, so each test sets them again.
        public DocumentHelperTests()
        {
            Configure();
        }

        // The container is filled the way the program's start fills it.
        private static object Start()
        {
            smtp.Start();
            Configure();
            DependencyConfig.Register();
            // The local file helper, as StartupBase registers it when FileProvider is not "1".
            DependencyConfig.GetContainer().RegisterType<IFileHelper, Ellano.Helpers.FileHelper.FileHelper>();
            return null;
        }

        // The program's settings with the SMTP host and the file root on this machine.
        private static void Configure()
        {
            ConfigurationRegistry.Config(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["FileProvider"] = "2",
                ["FileDirectory"] = root,
                ["DefaultEmailSettings:setting"] = Convert.ToBase64String(Encoding.UTF8.GetBytes("sender@example.test:secret")),
                ["DefaultEmailSettings:smtpclient"] = "127.0.0.1",
                ["DefaultEmailSettings:port"] = ((IPEndPoint)smtp.LocalEndpoint).Port.ToString(),
                ["DefaultEmailSettings:defaultcredentials"] = "false",
                ["DefaultEmailSettings:enablessl"] = "false",
            }).Build());
        }

        [Fact]
        public async Task HtmlTemplateWithATableBecomesPdfText()
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Qty");
            table.Rows.Add("Apple", "42");
            table.Rows.Add("Pear", "7");

            var path = await PdfHelper.DataTableToPdfAsync(Path.Combine(root, "reports"), table, "Stock",
                "<h1>{{title}} of {{company}}</h1><table><tr><th>Name</th><th>Qty</th></tr>",
                "<tr><td>{{Name}}</td><td>{{Qty}}</td></tr>", "</table>", new Dictionary<string, object> { ["Company"] = "Acme" });

            Assert.Equal(new[] { "Stock of Acme", "Name", "Qty", "Apple", "42", "Pear", "7" }, PdfStrings(path));
        }

        [Fact]
        public async Task SignedPdfCarriesASignatureThatVerifiesWithTheCertificate()
        {
            var (certificate, p12) = SelfSignedPkcs12("secret");
            Directory.CreateDirectory(Path.Combine(root, "wwwroot", "_files"));
            System.IO.File.WriteAllBytes(Path.Combine(root, "wwwroot", "_files", "signer.p12"), p12);
            var signature = new Signature
            {
                Html = "<p>Contract 7</p><p>Signed: [[sign]]</p>", SignField = "[[sign]]", Width = 150, Height = 50,
                PdfFilePath = Path.Combine(root, "contract.pdf"), NewPdfFilePath = Path.Combine(root, "contract-signed.pdf"),
                CertificatePath = "_files/signer.p12", Password = "secret", Reason = "Approved", UserName = "Test Signer",
            };

            var response = await SignatureHelper.SignHtmlAsync(null, signature);

            Assert.True(signature.NewPdfFilePath == response.Result, response.Message);
            var pdf = System.IO.File.ReadAllBytes(signature.NewPdfFilePath);
            var text = Encoding.Latin1.GetString(pdf);
            var range = Regex.Match(text, @"/ByteRange\s*\[\s*0\s+(\d+)\s+(\d+)\s+(\d+)").Groups;
            int length = int.Parse(range[1].Value), next = int.Parse(range[2].Value);
            var signedBytes = pdf.Take(length).Concat(pdf.Skip(next).Take(int.Parse(range[3].Value))).ToArray();
            var cms = new CmsSignedData(new CmsProcessableByteArray(signedBytes), Convert.FromHexString(text.Substring(length + 1, next - length - 2)));
            var signer = cms.GetSignerInfos().GetSigners().Cast<SignerInformation>().Single();
            Assert.True(signer.Verify(certificate));
            Assert.Contains("Contract 7", PdfStrings(signature.PdfFilePath));
        }

        [Fact]
        public async Task MailReachesTheSmtpServerWithSubjectAndBody()
        {
            var received = Task.Run(ReceiveOneMail);

            var response = await EmailHelper.SendMailToRegisterTenantAsync("tenant@example.test", "Welcome aboard", "Your tenant is ready", null);

            Assert.True(response.Status == Ellano.Platform.Data.ResponseStatus.Success, response.Message);
            var mail = await received;
            Assert.Contains("Subject: Welcome aboard", mail);
            var body = mail.Substring(mail.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4).Trim();
            Assert.Contains("Your tenant is ready", mail.Contains("base64") ? Encoding.UTF8.GetString(Convert.FromBase64String(body)) : body);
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

        private static string ReceiveOneMail()
        {
            using var client = smtp.AcceptTcpClient();
            using var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
            writer.WriteLine("220 127.0.0.1 ready");
            var data = new StringBuilder();
            for (string line; (line = reader.ReadLine()) != null;)
            {
                var command = line.ToUpperInvariant();
                if (command.StartsWith("DATA"))
                {
                    writer.WriteLine("354 go on");
                    for (string row; (row = reader.ReadLine()) != "." && row != null;) data.Append(row).Append("\r\n");
                    writer.WriteLine("250 queued");
                    break;
                }
                writer.WriteLine("250 ok");
            }
            return data.ToString();
        }

        private static (X509Certificate, byte[]) SelfSignedPkcs12(string password)
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            var keys = generator.GenerateKeyPair();
            var name = new X509Name("CN=Test Signer");
            var builder = new X509V3CertificateGenerator();
            builder.SetSerialNumber(BigInteger.One);
            builder.SetIssuerDN(name);
            builder.SetSubjectDN(name);
            builder.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            builder.SetNotAfter(DateTime.UtcNow.AddDays(1));
            builder.SetPublicKey(keys.Public);
            var certificate = builder.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private));
            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("signer", new AsymmetricKeyEntry(keys.Private), new[] { new X509CertificateEntry(certificate) });
            using var output = new MemoryStream();
            store.Save(output, password.ToCharArray(), new SecureRandom());
            return (certificate, output.ToArray());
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
