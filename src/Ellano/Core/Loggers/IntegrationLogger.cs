/*
 * Declares an empty logger class with no members or state.
 */
namespace Ellano.Core.Loggers
{
    public class IntegrationLogger
    {
    }
}
