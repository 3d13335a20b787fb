namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Install status of an app in a tenant (installedstatus).
/// </summary>
public enum InstallStatus
{
    UnInstalled = 0,
    Installed = 1
}
