/*
 * Lists two container choices numbered from one, so the default value zero matches neither.
 */
namespace Ellano.Dependency.Enums
{
    public enum DIType
    {
        Unity = 1,
        ServiceCollection = 2
    }
}
