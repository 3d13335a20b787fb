/*
 * Authorization schemes numbered from 1, so the default value 0 matches none of them.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum AuthorizationType
    {
        NoAuth = 1,
        Basic = 2,
        Bearer = 3
    }
}
