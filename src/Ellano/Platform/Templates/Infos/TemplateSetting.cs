/*
 * Describes a template setting together with names and statuses pulled from related tables, and
 * supplies the view name, default sort and SELECT query used to read it. GetQuery starts from the
 * settings table and joins templates, template rules, lobs and contact addresses, aliasing columns
 * so they line up with the property names.
 */
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Templates.Infos
{
    public class TemplateSetting
        : BaseInfo, IInfo
    {
        public TemplateSetting() { }

        /// <summary>
        /// Names of queryable fields; it lists TenantId and StatusId, which are not declared in
        /// this class, and has no entries for BranchName, CompanyId or CompanyName.
        /// </summary>
        public enum Property
        {
            TemplateSettingId,
            LobId,
            LobName,
            TemplateId,
            TemplateName,
            BranchId,
            TenantId,
            InstalledAppId,
            TemplateRuleId,
            StatusId,
            ParentStatusId,
        }

        public long TemplateSettingId { get; set; }
        public long LobId { get; set; }
        public string LobName { get; set; }
        public long TemplateId { get; set; }
        public string TemplateName { get; set; }
        public long BranchId { get; set; }
        public string BranchName { get; set; }
        public long CompanyId { get; set; }
        public string CompanyName { get; set; }
        public long InstalledAppId { get; set; }
        public long TemplateRuleId { get; set; }
        /// <summary>
        /// Filled from the parent template rule's statusid through the parentstatusid alias in
        /// GetQuery.
        /// </summary>
        public long ParentStatusId { get; set; }

        public string __TableName { get { return "vw_GalmelioTransact_TemplateSettings"; } }
        /// <summary>
        /// Orders rows oldest first by creation date; createddate is one of the settings-table
        /// columns selected in GetQuery.
        /// </summary>
        public SortList GetDefaultSort() { return new SortList { new Sort("CreatedDate", SortOrder.Ascending) }; }
        public override Select GetQuery()
        {
            // The AS aliases rename appinstalledappid and the rule's statusid to installedappid
            // and parentstatusid, so they match InstalledAppId and ParentStatusId.
            var columns = new string[]
            {
                "galmeliotransact_templatesettings.lobid",
				"galmeliotransact_templatesettings.branchid",
				"galmeliotransact_templatesettings.appinstalledappid AS installedappid",
				"galmeliotransact_templatesettings.templateruleid",
				"galmeliotransact_templatesettings.templateid",
				"galmeliocmn_lobs.lobname",
				"galmeliocrm_contactaddress.aliasname",
				"galmeliocommunications_templates.templatename",
				"galmeliotransact_templatesettings.templatesettingid",
				"galmeliotransact_templatesettings.companyid",
				"galmeliotransact_templatesettings.statusid",
				"galmeliotransact_templatesettings.versionguid",
				"galmeliotransact_templatesettings.createddate",
				"galmeliotransact_templatesettings.lastupdateddate",
				"galmeliotransact_templatesettings.tenantid",
				"galmeliotransact_templaterules.statusid AS parentstatusid"
            };
            // The inner joins drop any setting without a matching template or template rule. The
            // left outer joins keep settings that have no matching lob or contact address, leaving
            // lobname or aliasname null. BranchId is matched against contactaddressid.
            return new Select("galmeliotransact_templatesettings")
                .Columns(columns)
                .InnerJoin("galmeliocommunications_templates", Exp.EqColumns("galmeliotransact_templatesettings.templateid", "galmeliocommunications_templates.templateid"))
                 .LeftOuterJoin("galmeliocmn_lobs", Exp.EqColumns("galmeliotransact_templatesettings.lobid", "galmeliocmn_lobs.lobid"))
				.InnerJoin("galmeliotransact_templaterules", Exp.EqColumns("galmeliotransact_templatesettings.templateruleid", "galmeliotransact_templaterules.templateruleid"))
			    .LeftOuterJoin("galmeliocrm_contactaddress", Exp.EqColumns("galmeliotransact_templatesettings.branchid", "galmeliocrm_contactaddress.contactaddressid"));
        }
    }
}
