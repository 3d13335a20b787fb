/*
 * Sync states numbered 1 to 5, where Failed is an alias equal to Error.
 */
namespace Ellano.Platform.Data.Enums
{
    public enum SyncStatus
    {
        Active=1,
        DeActive=2,
        InProgress=3,
        Success=4,
        Error=5,

        Failed = Error
    }
}
