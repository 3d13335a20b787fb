/*
 * Encoding or cipher choices; None is 0 and is the default value.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum EncryptDecryptType
    {
        None = 0,
        Base64 = 1,
        AES = 2,
        RC4_RC5_RC6 = 3,
        DES = 4
    }
}
