namespace Ellano.Platform.GPS.Enums
{
    /// <summary>
    /// State of a trip group, stored in TripGroupEntity.TripGroupStatusId as its int value.
    /// </summary>
    public enum TripGroupStatus
    {
        None = 0,
        Started = 1,
        Completed = 2
    }
}
