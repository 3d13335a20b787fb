/*
 * Defines fixed UniqueKey values for the Communication module's Tasks app. There is one automation
 * provider key, SendTask, and three ObjectType keys for task results. All four are built from the
 * same private KeyParameters, so changing a value there changes every key here.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Resources
{
    public class Resources
    {
        private static class KeyParameters
        {
            public static string Company = "Ellano";
            public static ModuleType ModuleType = ModuleType.Core;
            public static string Module = "Communication";
            public static string App = "Tasks";
        }
        public static class AutomationProviders
        {
            public static UniqueKey SendTask = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AutomationProvider, "SendTask");
        }
        /// <summary>
        /// Unlike AutomationProviders, this class is not static, but its members are static and are
        /// read through the type name.
        /// </summary>
        public class ResultActions
        {
            public static UniqueKey TaskApproved = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ObjectType, "TaskApproved");
            public static UniqueKey TaskRejected = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ObjectType, "TaskRejected");
            public static UniqueKey TaskOnHold = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ObjectType, "TaskOnHold");
        }

    }
}
