
/*
 * Registration kinds numbered from 1; zero names no member.
 */
namespace Ellano.Platform.Tenants.Enums;

public enum RegistrationType
{
    Personal = 1,       
    Enterprise = 2
}
