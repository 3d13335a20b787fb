/*
 * Holds a report's template: header, body, footer and print text, Js, page size and display flags.
 * Sub templates appear twice, once as the SubTemplates string and once as SubTemplatesList of
 * nested Template objects. These are separate properties, so setting one never fills the other.
 */
namespace Ellano.Platform.Analytics.Providers
{
    using System.Collections.Generic;
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Data;
    using Ellano.Data.Enums;
    using Ellano.Data.Sorting;

    public class Template :BaseProvider
    {
        public string TemplateName {get;set;}
        public string DisplayName {get;set;}
        public string HeaderText {get;set;}
        public string TemplateText {get;set;}
        public string FooterText {get;set;}
        public long ReportId {get;set;}
        public bool EnableCardMode {get;set;}
        public int PageSize {get;set;}
        public string SubTemplates {get;set;}
        public string Js {get;set;}
        public List<Template> SubTemplatesList {get;set;}        
        public bool EnableSubTemplatesMode {get;set;}
        public int DisplayModeTypeId {get;set;}
        public string PrintTemplateText {get;set;}
        public string PrintHeaderText {get;set;}
        public string PrintFooterText {get;set;}
        public bool ViewAll {get;set;}
    }
}
