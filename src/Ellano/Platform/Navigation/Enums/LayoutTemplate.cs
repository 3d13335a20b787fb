/*
 * Column layouts are numbered from 0, so an unset value is SingleColumn.
 */
namespace Ellano.Platform.Navigation.Enums
{
    public enum LayoutTemplate
    {
        SingleColumn = 0,
        TwoColumn = 1,
        ThreeColumn = 2,
        OneByTwoColumn = 3
    }
}
