/*
 * Numbers the two widget sources, File and EmbeddedResource, from 1.
 */
namespace Ellano.Platform.Navigation.Enums
{
    public enum WidgetFormat
    {
        File = 1,
        EmbeddedResource = 2
    }
}
