/*
 * Character sets a series may use; 0 is not defined.
 */
namespace Ellano.Platform.Apps.Enums;

public enum SeriesType
{
    Alphabets = 1,
    Numbers = 2,
    AlphaNumeric = 3
}
