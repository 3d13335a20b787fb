namespace Ellano.Platform.Themes.Enums
{
    /// <summary>
    /// The numbering starts at 1, so zero matches no format.
    /// </summary>
    public enum WidgetFormat
    {
        File = 1,
        EmbeddedResource = 2,
        List = 3,

        // Other names 027's providers use.
        Detail = 4,
        Named = 5,
        Modern = 6,

        // Names the 037 integration widget providers use.
        Html = 7,
        Default = 8,

        // Chart widgets 016 draws with its script.
        ApexChart = 9,
    }
}
