/*
 * Value conversion kinds, with None at zero as the default value.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum ConverterType
    {
        None = 0,
        RoundNumber = 1,
        LocalDate = 2,
        LocalTime = 3,
        Html = 4,
        Text = 5
    }
}
