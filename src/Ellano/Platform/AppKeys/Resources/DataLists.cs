/*
 * Declares the data list keys of the AppKeys module. Each key takes company, module type, module
 * and app from this namespace's KeyParameters, where Module and App are both AppKeys, and uses
 * UniqueType.DataList, so the four keys differ only in their final name.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.AppKeys.Resources;

/// <summary>
/// This class is distinct from the KeyParameters class in the Analytics resources namespace, so
/// editing one does not affect the other's keys.
/// </summary>
static class KeyParameters
{
    public static string Company = "Ellano";
    public static ModuleType ModuleType = ModuleType.Platform;
    public static string Module = "AppKeys";
    public static string App = "AppKeys";
}
public static class DataLists
{
    public static UniqueKey AppKeyAutoComplete = new UniqueKey(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        KeyParameters.App,
        UniqueType.DataList,
        "AppKeyAutoComplete");
    public static UniqueKey AppsAutoComplete = new UniqueKey(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        KeyParameters.App,
        UniqueType.DataList,
        "AppsAutoComplete");

    public static UniqueKey Select2Apps = new UniqueKey(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        KeyParameters.App,
        UniqueType.DataList,
        "Select2Apps");

    public static UniqueKey SeriesAppKeyAutoComplete = new UniqueKey(
        KeyParameters.Company,
        KeyParameters.ModuleType,
        KeyParameters.Module,
        KeyParameters.App,
        UniqueType.DataList,
        "SeriesAppKeyAutoComplete");
}
