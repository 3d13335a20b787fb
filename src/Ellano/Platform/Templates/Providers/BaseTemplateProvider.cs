/*
 * Declares an empty public class with no members or behavior.
 */
namespace Ellano.Platform.Templates.Providers
{
    public class BaseTemplateProvider
    {
    }
}
