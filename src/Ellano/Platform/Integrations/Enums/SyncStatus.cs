/*
 * Sync progress states from Initiated (1) to Errors (5); the default 0 matches none.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum SyncStatus
    {
        Initiated = 1,
        InProgress = 2,
        Completed = 3,
        Aborted = 4,
        Errors = 5
    }
}
