/*
 * API kinds stored in ApiTypeId; numbering starts at 1, not 0.
 */
namespace Ellano.Core.Loggers.Enums
{
    public enum ApiType
    {
        DataApi = 1,
        Integration = 2,
        Portability = 3
    }
}
