/*
 * Holds the entity identifiers of the template app: five UniqueKey values built like the other
 * resource keys but with UniqueType.Entity. There is one general key and one per channel (Mails,
 * SMS, Meeting, Report).
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Templates.Resources
{
    public static class AppKeys
    {
        public static UniqueKey Template = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "Template");
        /// <summary>
        /// "Mails" is plural while the other entity names are singular; the string is kept exactly
        /// as written.
        /// </summary>
        public static UniqueKey Mails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "Mails");
        public static UniqueKey SMS = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "SMS");
        public static UniqueKey Meeting = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "Meeting");
        public static UniqueKey Report = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Entity, "Report");

    }
}
