/*
 * Declares a logger class with no members, so it holds no state.
 */
namespace Ellano.Core.Loggers
{
    public class BaseLogger
    {
    }
}
