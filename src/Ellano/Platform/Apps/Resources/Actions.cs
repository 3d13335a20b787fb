/*
 * Action keys for app versions; both share the KeyParameters prefix and UniqueType.Action, and
 * differ only in their final name, AppVersion or AppVersionPre.
 */
using System;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Resources
{
    public static class Actions
    {
        public static UniqueKey AppVersion = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Action, "AppVersion");
        public static UniqueKey AppVersionPre = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Action, "AppVersionPre");
    }
}
