/*
 * Builds the UniqueKey values for the Files app's storage providers. KeyParameters supplies the
 * shared company, module type, module and app parts. Each FilesProviders key combines those parts
 * with UniqueType.Services and its own final name.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Files.Resources
{
    static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.System;
        public static string Module = "Apps";
        public static string App = "Files";
    }

    public static class FilesProviders
    {
        public static UniqueKey Default = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Services, "Default");
        public static UniqueKey UniCloud = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Services, "UniCloud");
        /// <summary>
        /// The final name is "Google", not the field name GoogleCloud; DropBoxCloud likewise ends
        /// in "DropBox".
        /// </summary>
        public static UniqueKey GoogleCloud = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Services, "Google");
        public static UniqueKey DropBoxCloud = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Services, "DropBox");
    }
}
