namespace Ellano.Platform.Integrations.Enums
{
    /// <summary>
    /// How an integrator reaches its service: online, offline or over FTP.
    /// </summary>
    public enum IntegratorType
    {
        Online = 1,
        Offline = 2,
        FTP = 3,

        // Other names 037's IntegratorManager uses: HTTP services, and offline (module registry) services.
        Tegola = Online,
        Module_Registry = Offline,
    }
}
