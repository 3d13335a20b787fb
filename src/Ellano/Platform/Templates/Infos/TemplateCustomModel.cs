/*
 * Serializable template data (text, name, status, tenant, system flag, image and data list), plus
 * MyResult, a GenericResult that carries one such template in Template.
 */
namespace Ellano.Platform.Templates.Infos
{
    using System;
    using Ellano.Platform.Core.Models;

    [Serializable()]
    public class TemplateCustomModel
    {
        public long TemplateId { get; set; }
        public string TemplateText { get; set; }
        public string TemplateName { get; set; }
        /// <summary>
        /// StatusId and tenantid are nullable, so a template can lack either value.
        /// </summary>
        public Nullable<long> StatusId { get; set; }
        public Nullable<long> tenantid { get; set; }
        public bool IsSystemDefined { get; set; }
        public string RefGuid { get; set; }
        public string TemplateImageUrl { get; set; }
        public long DataListId { get; set; }
    }

    public class MyResult : GenericResult
    {
        public TemplateCustomModel Template { get; set; }
    }
}
