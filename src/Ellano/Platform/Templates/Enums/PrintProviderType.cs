/*
 * Print provider output kinds numbered from 1; zero names none.
 */
namespace Ellano.Platform.Templates.Enums;

public enum PrintProviderType
{
    Pdf = 1,
    Csv = 2
}
