namespace Ellano.Platform.Automation.Enums
{
    /// <summary>
    /// Log progress states numbered from one; no failure state exists here.
    /// </summary>
    public enum EventLogStatus
    {
        Active = 1,
        InProgress = 2,
        Complete = 3,

        Initiated = Active,
        Inprogress = InProgress,
        Running = InProgress,
        Completed = Complete,
        _Complete = Complete,

        // A log saved while rule actions are disabled; rules never pick it up.
        Disabled = 4
    }
}
