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

        // Chart widgets 016 draws with its script.
        ApexChart = 5
    }
}
