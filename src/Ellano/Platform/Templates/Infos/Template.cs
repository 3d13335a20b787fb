/*
 * Describes a template row for reads. GetQuery builds a select over the templates table,
 * inner-joined to its provider and left-joined to the series table, and returns 26 columns,
 * including a combined template text and a readable apply type. GetDefaultSort orders results by
 * creation date, ascending. The Property enum names fields for filters, and most public properties
 * mirror selected columns by name.
 */
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using System.Collections.Generic;

namespace Ellano.Platform.Templates.Infos
{
    /// <summary>
    /// Info model for a template joined with its provider and optional series.
    /// </summary>
    public class Template : BaseInfo, IInfo
    {
        /// <summary>
        /// Names used in filters. BranchId, TenantId and StatusId appear here, though this class
        /// declares no property with those names.
        /// </summary>
        public enum Property
        {
            TemplateId,

            TemplateName,

            BranchId,

            TemplateProviderId,

            GroupName,

            TenantId,

            SystemName,

            ViewName,

            RefGuid,

            TemplateProviderName,

            AppProviderId,

            SeriesId,

            SeriesName,

            TemplateImageUrl,

            TemplateFileName,

            StatusId,

            TemplateTypeId
        }

        public long TemplateId { get; set; }

        public long TemplateProviderId { get; set; }

        public string TemplateProviderName { get; set; }

        public string TemplateName { get; set; }

        public long TemplateGroupId { get; set; }

        /// <summary>
        /// Read from the provider's appproviderid, the last column GetQuery selects.
        /// </summary>
        public string AppProviderId { get; set; }

        /// <summary>
        /// GetQuery takes this from the provider table's providerclass column, not from the
        /// template table.
        /// </summary>
        public string ProviderClass { get; set; }

        public bool IsSystemDefined { get; set; }

        public string TemplateText { get; set; }

        /// <summary>
        /// Lowercase like the selected templateheader column. GetQuery also joins it into
        /// totaltemplatetext, and PostgreSQL concat treats a null part as empty, so a template with
        /// only body text still yields that text.
        /// </summary>
        public string templateheader { get; set; }

        public string templatefooter { get; set; }

        public string RefGuid { get; set; }

        public int AppKeyId { get; set; }

        public string SystemName { get; set; }

        public string GroupName { get; set; }

        public string ViewName { get; set; }

        public string TemplateImageUrl { get; set; }

        /// <summary>
        /// Selected as is and also turned into the applytype label: 1 gives Print, 2 gives PDF, and
        /// any other value, such as 0 or 3, gives Print &amp; PDF.
        /// </summary>
        public int TemplateApplyType { get; set; }

        /// <summary>
        /// GetQuery selects no copy item column, so that query does not fill this list.
        /// </summary>
        public List<CopyItem> CopyItems { get; set; }

        public string TemplateTypeString { get; set; }

        public long DataListId { get; set; }

        public string TemplateFileName { get; set; }

        public long SeriesId { get; set; }

        public string SeriesName { get; set; }

        /// <summary>
        /// Read from the templates table's templatetypeid column. TemplateTypeString has no
        /// matching column in GetQuery.
        /// </summary>
        public int TemplateTypeId { get; set; }

        /// <summary>
        /// Names a view, whereas GetQuery reads the base tables directly.
        /// </summary>
        public string __TableName => "vw_GalmelioCommunications_TemplateInfo";

        /// <summary>
        /// Templateid is selected twice, once plainly and once as pk_id.
        /// </summary>
        public override Select GetQuery()
        {
            // Must hold exactly 26 entries to match the declared size.
            string[] columns = new string[26]
            {
                "galmeliocommunications_templates.templateid",
                "galmeliocommunications_templates.templatename",
                "galmeliocommunications_templates.tenantid",
                "galmeliocommunications_templates.templateheader",
                "galmeliocommunications_templates.templatetext",
                "galmeliocommunications_templates.templatefooter",
                "concat(galmeliocommunications_templates.templateheader,'',galmeliocommunications_templates.templatetext,'',galmeliocommunications_templates.templatefooter) As totaltemplatetext",
                "galmeliocommunications_templateproviders.groupname",
                "galmeliocommunications_templateproviders.templateprovidername",
                "galmeliocommunications_templateproviders.systemname",
                "galmeliocommunications_templateproviders.providerclass",
                "galmeliocommunications_templates.templateimageurl",
                "galmeliocommunications_templates.templateapplytype",
                "galmeliocommunications_templates.templateproviderid",
                "galmeliocommunications_templates.templatetypeid",
                "galmeliocommunications_templates.createddate",
                "galmeliocommunications_templates.createdby",
                "galmeliocommunications_templates.lastupdateddate",
                "galmeliocommunications_templates.lastupdatedby",
                "galmeliocommunications_templates.statusid",
                "galmeliocommunications_templates.ownerid",
                "galmeliocommunications_templates.remoteid",
                "CASE WHEN galmeliocommunications_templates.templateapplytype = 1 THEN 'Print'::text WHEN galmeliocommunications_templates.templateapplytype = 2 THEN 'PDF'::text ELSE 'Print & PDF'::text END AS applytype",
                "galmeliocommunications_templates.versionguid",
                "galmeliocommunications_templates.templateid AS pk_id",
                "galmeliocommunications_templateproviders.appproviderid"
            };
            // The inner join drops templates whose provider row is missing. The left join keeps
            // templates with no series, and no series column is selected here.
            return new Select("galmeliocommunications_templates").Columns(columns).InnerJoin("galmeliocommunications_templateproviders", Exp.EqColumns("galmeliocommunications_templates.templateproviderid", "galmeliocommunications_templateproviders.templateproviderid")).LeftOuterJoin("ellano_series", Exp.EqColumns("galmeliocommunications_templates.seriesid", "ellano_series.seriesid"));
        }

        /// <summary>
        /// CreatedDate matches the selected createddate column, though this class declares no such
        /// property.
        /// </summary>
        public SortList GetDefaultSort()
        {
            // Sorts by creation date, whereas the other infos sort by id.
            return new SortList { new Sort("CreatedDate", SortOrder.Ascending) };
        }
    }
}
