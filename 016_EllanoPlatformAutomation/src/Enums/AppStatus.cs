namespace Ellano.Platform.Apps.Enums
{
    /// <summary>
    /// Status of an app configuration as 016's form lookup filters it: Created is the 1 the
    /// configurations are saved with.
    /// </summary>
    public enum AppStatus
    {
        Created = 1,
        Published = 2
    }
}
