/*
 * Marks an import log entry as a success (1) or an error (2).
 */
namespace Ellano.Platform.Portability.Enums
{
    public enum ImportLogType
    {
        Success = 1,
        Error = 2
    }
}
