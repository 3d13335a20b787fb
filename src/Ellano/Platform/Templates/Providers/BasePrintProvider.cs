/*
 * Declares an empty internal class, visible only inside its own assembly.
 */
namespace Ellano.Platform.Templates.Providers
{
    internal class BasePrintProvider
    {
    }
}
