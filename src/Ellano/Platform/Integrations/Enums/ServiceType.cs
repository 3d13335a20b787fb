/*
 * Service kinds; Request is an alias of External, both equal to 2, and None is 0.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum ServiceType
    {
        None = 0,
        Internal = 1,
        External = 2,

        Request = External,
    }
}
