namespace Ellano.Platform.Data.Enums
{
    /// <summary>
    /// Sync state of an audited change: NEW is waiting to be synced, NONE needs no sync.
    /// </summary>
    public enum SynchronizationStatus
    {
        NEW = 1,
        NONE = 2
    }
}
