/*
 * Builds two UniqueKey values from the same shared company, module type, module and app
 * parameters. Apps.Forms and AppKeys.Forms differ only in UniqueType: the first is App and the
 * second is Resource.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Forms.Resources;

internal static class KeyParameters
{
    /// <summary>
    /// These fields are public static and not readonly. Reassigning one later does not change a key
    /// already built from the old string.
    /// </summary>
    public static string Company = "Ellano";
    public static ModuleType ModuleType = ModuleType.Company;
    public static string Module = "Forms";
    public static string App = "Forms";
}

public class Apps
{
    public static UniqueKey Forms = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
        KeyParameters.App, UniqueType.App, "Forms");
}

public static class AppKeys
{
    public static UniqueKey Forms = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module,
        KeyParameters.App, UniqueType.Resource, "Forms");
}
