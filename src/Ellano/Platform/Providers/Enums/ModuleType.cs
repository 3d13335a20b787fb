/*
 * Three module kinds numbered 1 to 3; the value 0 names none of them.
 */
namespace Ellano.Platform.Providers.Enums
{    
    public enum ModuleType
    {
        Platform = 1,
        Extension = 2,
        Integration = 3
    }
}
