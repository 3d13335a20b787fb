/*
 * Lists the widget identifiers of the template app, built from the shared KeyParameters with
 * UniqueType.Widget. Unlike the other resource classes it has no per-channel entries, only general
 * ones for templates, providers, print, copies, text and details.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Templates.Resources
{
    public static class Widgets
    {
        public static UniqueKey Template = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "Template");
        public static UniqueKey TemplateProviders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "TemplateProviders");
        /// <summary>
        /// TemplatePrint, TemplateCopies, TemplateText and TemplateDetails have no counterpart in
        /// Apps. That class declares Template and TemplateProviders plus the channel apps.
        /// </summary>
        public static UniqueKey TemplatePrint = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "TemplatePrint");
        public static UniqueKey TemplateCopies = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "TemplateCopies");
        public static UniqueKey TemplateText = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "TemplateText");
        public static UniqueKey TemplateDetails = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "TemplateDetails");
    }
}
