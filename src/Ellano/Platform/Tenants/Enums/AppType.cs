
/*
 * App deployment kinds numbered from 1; zero names none.
 */
namespace Ellano.Platform.Tenants.Enums;

public enum AppType
{
    SaaS = 1,
    Enterprise = 2
}
