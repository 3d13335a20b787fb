using Ellano.Core.Helpers;
using Xunit;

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
    }
}
