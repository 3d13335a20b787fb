/*
 * Left, Center and Right are numbered 1 to 3, so zero has no name.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum ColumnAlign
    {
        Left = 1,
        Center = 2,
        Right = 3
    }
}
