namespace Ellano.Platform.Membership
{
    /// <summary>
    /// Status of an online user's connection row (its statusid): a row is written online and set
    /// to offline (2) when the connection goes.
    /// </summary>
    public enum UserStatus
    {
        Online = 1,
        Offline = 2
    }
}
