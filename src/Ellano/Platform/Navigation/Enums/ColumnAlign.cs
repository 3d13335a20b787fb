/*
 * Numbers left, center and right alignment from 1; an unset value is 0.
 */
namespace Ellano.Platform.Navigation.Enums
{
    public enum ColumnAlign
    {
        Left = 1,
        Center = 2,
        Right = 3
    }
}
