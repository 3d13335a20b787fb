/*
 * Holds one action provider key whose fourth segment is the literal "AppVersion" rather than
 * KeyParameters.App.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Resources
{
    public static class ActionProviders
    {
        public static UniqueKey AppVersionStageChange = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "AppVersion", UniqueType.ActionProvider, "AppVersionStageChange");
    }
}
