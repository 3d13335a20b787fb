/*
 * Starts at None = 0, so an unset value means no conversion.
 */
namespace Ellano.Platform.Navigation.Enums
{
    public enum ConverterType
    {
        None = 0,
        RoundNumber = 1,
        LocalDate = 2
    }
}
