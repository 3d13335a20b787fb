using Ellano.Core.Helpers;
using Ellano.Security;
using Xunit;

namespace Ellano.Tests.Core
{
    public class TokenHelperTests
    {
        [Fact]
        public void Base64TokenRoundTripsAndIsTold()
        {
            ITokenHelper helper = new Base64TokenHelper();

            var token = helper.Encrypt("tenant=5;user=ann");

            Assert.True(helper.IsEncrypted(token));
            Assert.False(helper.IsEncrypted("tenant=5;user=ann"));
            Assert.Equal("tenant=5;user=ann", helper.Decrypt(token));
        }

        [Fact]
        public async Task AesTokenRoundTripsWithItsKey()
        {
            ITokenHelper helper = new AESTokenHelper();

            var token = await helper.EncryptAsync("s3cret-password", "old-key");

            Assert.True(helper.IsEncrypted(token));
            Assert.False(helper.IsEncrypted("s3cret-password"));
            Assert.Equal("s3cret-password", await helper.DecryptAsync(token, "old-key"));
        }
    }
}
