namespace Ellano.Platform.GPS.Enums
{
    /// <summary>
    /// State of a trip track point, stored as TripTrackStatusId with its int value.
    /// </summary>
    public enum TripTrackStatus
    {
        None = 0,
        Started = 1,
        Completed = 2
    }
}
