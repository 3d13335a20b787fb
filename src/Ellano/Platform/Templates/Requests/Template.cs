/*
 * Request describing a template: its provider, tenant and branch, text and image, file name,
 * series and data list links.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Templates.Requests
{
    public class Template : BaseRequest
    {
        public long TemplateId { get; set; }

        public long TemplateProviderId { get; set; }

        public string TemplateName { get; set; }

        public long TenantId { get; set; }

        public long BranchId { get; set; }

        public bool IsSystemDefined { get; set; }

        public string RefGuid { get; set; }

        public long InstalledAppId { get; set; }

        public string TemplateText { get; set; }

        public string TemplateImageUrl { get; set; }

        public int TemplateApplyType { get; set; }

        /// <summary>
        /// Uses Infos.CopyItem, not Requests.CopyItem, so each entry can also carry the template
        /// name, text and provider id that the info type reads from its joined query.
        /// </summary>
        public List<Infos.CopyItem> CopyItems { get; set; }

        public long DataListId { get; set; }

        public string TemplateFileName { get; set; }

        public long SeriesId { get; set; }
    }
}
