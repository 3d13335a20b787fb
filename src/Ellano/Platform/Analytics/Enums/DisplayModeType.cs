namespace Ellano.Platform.Analytics.Enums
{
    /// <summary>
    /// Page orientation of a template view (TemplateView.DisplayModeTypeId); 0 is none chosen.
    /// </summary>
    public enum DisplayModeType
    {
        Landscape = 1
    }
}
