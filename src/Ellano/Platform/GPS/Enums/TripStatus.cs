namespace Ellano.Platform.GPS.Enums
{
    /// <summary>
    /// State of a trip, stored in TripEntity.TripStatusId as its int value.
    /// </summary>
    public enum TripStatus
    {
        None = 0,
        Started = 1,
        Completed = 2
    }
}
