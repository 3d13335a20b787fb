/*
 * Navigation scopes Role, Company and All are numbered 1 to 3, and zero is unnamed.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum NavigationType
    {
        Role = 1,
        Company = 2,
        All = 3
    }
}
