/*
 * Describes a template provider, including linked series fields and a TemplateCount.
 * GetDefaultSort orders rows by TemplateProviderId ascending. Unlike CopyItem and PrintProvider,
 * this class does not override GetQuery. Its Property enum lists five names, among them TenantId,
 * which has no matching property here.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Enums;

namespace Ellano.Platform.Templates.Infos
{
    public class TemplateProvider : BaseInfo, IInfo
    {
        public enum Property
        {
            SystemName,

            GroupName,

            TemplateProviderName,

            TenantId,

            TemplateProviderId
        }

        public long TemplateProviderId { get; set; }

        public string ProviderClass { get; set; }

        public string Notes { get; set; }

        public string SystemName { get; set; }

        public string TemplateProviderName { get; set; }

        public int StatusId { get; set; }

        public string GroupName { get; set; }

        public string UniqueId { get; set; }

        public string ViewName { get; set; }

        public long SeriesId { get; set; }

        public string AppProviderId { get; set; }

        public string SeriesName { get; set; }

        public int TemplateCount { get; set; }

        public string __TableName => "galmeliocommunications_templateproviders";

        /// <summary>
        /// Ascending TemplateProviderId order is used when no other sort is given.
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList { new Sort("TemplateProviderId", SortOrder.Ascending) };
        }
    }
}
