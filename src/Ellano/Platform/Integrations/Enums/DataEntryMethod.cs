namespace Ellano.Platform.Integrations.Enums
{
    /// <summary>
    /// Statuses of a service's EnableQL (queue) setting that GetAllServiceIntegratorsAsync counts
    /// queue items for.
    /// </summary>
    public enum DataEntryMethod
    {
        As = 1,
        AnB = 2
    }
}
