/*
 * Integrator kinds; Tegola and Module_Registry are aliases that share the values of Online and
 * Offline, so they compare equal to them.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum IntegratorType
    {
        Online = 1,
        Offline = 2,
        FTP = 3,

        Tegola = Online,
        Module_Registry = Offline,
    }
}
