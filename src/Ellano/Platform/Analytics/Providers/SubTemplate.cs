/*
 * Settings of a report's sub template: header, body and footer text, their print variants, Js,
 * display mode flags, and the owning Report and ReportId. It derives from BaseProvider but adds
 * only settable properties and no behavior of its own.
 */
namespace Ellano.Platform.Analytics.Providers
{
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Data;
    using Ellano.Data.Enums;
    using Ellano.Data.Sorting;

    public class SubTemplate :BaseProvider
    {
        public Report Report {get;set;}
        public long ReportId {get;set;}
        public string TemplateName {get;set;}
        public string DisplayName {get;set;}
        public string HeaderText {get;set;}
        public string TemplateText {get;set;}
        public string FooterText {get;set;}
        public string Js {get;set;}
        public bool EnableCardMode {get;set;}
        public bool EnableSubTemplatesMode {get;set;}
        public int DisplayModeTypeId {get;set;}
        public string PrintTemplateText {get;set;}
        public string PrintHeaderText {get;set;}
        public string PrintFooterText {get;set;}
        public bool ViewAll {get;set;}
    }
}
