/*
 * Defines six static UniqueKey values of type UniqueType.ModalForm, as create and edit pairs for
 * templates, template copies and template providers. Like the other key classes, each key shares
 * the same four KeyParameters and differs only by its name string.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Templates.Resources
{
    public class Forms
    {
        public Forms()
        {
        }

        /// <summary>
        /// Each create key is followed by its matching edit key; the names differ only in their
        /// Create or Edit prefix.
        /// </summary>
        public static UniqueKey CreateTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ModalForm, "CreateTemplate");

        public static UniqueKey EditTemplate = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ModalForm, "EditTemplate");
        
        public static UniqueKey CreateTemplateCopy = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ModalForm, "CreateTemplateCopy");

        public static UniqueKey EditTemplateCopy = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ModalForm, "EditTemplateCopy");
        
        public static UniqueKey CreateTemplateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ModalForm, "CreateTemplateProvider");

        public static UniqueKey EditTemplateProvider = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ModalForm, "EditTemplateProvider");

    }
}
