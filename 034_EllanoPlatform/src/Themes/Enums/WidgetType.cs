namespace Ellano.Platform.Themes.Enums
{
    /// <summary>
    /// The numbering starts at 1, so zero matches no widget type.
    /// </summary>
    public enum WidgetType
    {
        DashboardWidget = 1,
        AppWidget = 2,
        CommonWidget = 3,

        // Other names 027's providers use.
        Default = 0
    }
}
