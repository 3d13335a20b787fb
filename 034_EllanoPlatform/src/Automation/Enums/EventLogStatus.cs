namespace Ellano.Platform.Automation.Enums
{
    /// <summary>
    /// Log progress states numbered from one; no failure state exists here.
    /// </summary>
    public enum EventLogStatus
    {
        Active = 1,
        InProgress = 2,
        Complete = 3
    }
}
