namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Presentation layout of a widget (widgetformatid).
/// </summary>
public enum WidgetPresentationLayout
{
    Normal = 1
}
