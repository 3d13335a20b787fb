/*
 * Column templates start at zero, so SingleColumn is the default value.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum LayoutTemplate
    {
        SingleColumn = 0,
        TwoColumn = 1,
        ThreeColumn=2,
        OneByTwoColumn =3
    }
}
