/*
 * Describes a form's link to a role. The record carries columns joined in from the form, the role
 * and the app configuration, plus a report id looked up through the configuration's installed app.
 * GetQuery builds the select that fills these fields, GetDefaultSort supplies the fallback
 * ordering, and Property lists the field names that callers can filter on.
 */
using Ellano.Platform;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Core;
using System.Dynamic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos 
{
	/// <summary>
	/// One row per form-role link, carrying the form, role and app configuration details fetched
	/// alongside it.
	/// </summary>
	public class FormRole : BaseInfo, Ellano.Platform.Data.IInfo 
	{
		#region Properties

        public long FormRoleId { get; set; }
        
        public long FormId { get; set; }
        
        public long RoleId { get; set; }
        
        public long AppConfigurationId { get; set; }
        
        public string FormUniqueId { get; set; }
        
        /// <summary>
        /// Filled from the app configuration's uniqueid column, which the query renames to
        /// appuniqueid so it does not clash with the form's own unique id.
        /// </summary>
        public string AppUniqueId { get; set; }
        
        public string FormName { get; set; }

        /// <summary>
        /// The query computes an aliased rolename that becomes 'All' when the joined role's name is
        /// null, for example when roleid matches no role row; it also selects the raw rolename
        /// column.
        /// </summary>
        public string RoleName { get; set; }

        public bool IsDuplicateForm { get; set; }

        public bool IsDefault { get; set; }
        
        public long DocTypeId { get; set; }
        
        /// <summary>
        /// Comes from the app configuration, while FormInstalledAppId comes from the form table
        /// itself, so the two values can differ.
        /// </summary>
        public long InstalledAppId { get; set; }
        
        public long ParentFormId { get; set; }
        
        public int DefaultSaveSetting { get; set; }
        
        public string Roles { get; set; }
        
        public bool IsDefaultFormChanged { get; set; }
        
        /// <summary>
        /// Read through a correlated subquery that looks up the installed app matching the
        /// configuration's installedappid; it is null when no such app or configuration exists.
        /// </summary>
        public long ReportId { get; set; }
        
        public int AppConfigType { get; set; }
        
        public string JsText { get; set; }
        
        public string SettingName { get; set; }
        
        public string RefUniqueId { get; set; }
        
        public int FormSize { get; set; }
        
        public long FormInstalledAppId { get; set; }
        #endregion
		
		#region IInfo Members

        /// <summary>
        /// Names a view, whereas GetQuery builds its select from the base tables and their joins.
        /// </summary>
        public string __TableName
        {
            get { return "vw_ellanoforms_formroleinfo"; }
        }

		/// <summary>
		/// Names of the fields this record can be filtered or queried on.
		/// </summary>
		public enum Property 
		{
            FormRoleId,
            RoleId,
            FormId,
            AppConfigurationId,
            /// <summary>
            /// No property on the class matches StatusId, although GetQuery selects
            /// ellanoforms_forms.statusid.
            /// </summary>
            StatusId,
            FormUniqueId,
            AppUniqueId,
            InstalledAppId,
            DocTypeId,
            FormName,
            ParentFormId,
            IsDefaultFormChanged,
            IsDuplicateForm
		}
		
		public override Select GetQuery()
		{
			// Every join is a left outer join, so a form-role row is kept even when its role,
			// configuration or form is missing, and the columns from that table come back null.
			var query = new Select("ellanoforms_formroles")
				.Columns("ellanoforms_formroles.formroleid", "ellanoforms_formroles.formid", "ellanoforms_forms.formname", "ellanoforms_forms.formuniqueid", "ellanoforms_formroles.appconfigurationid", "ellanoforms_formroles.roleid", "ellanoforms_formroles.tenantid", "ellanoforms_formroles.versionguid"
                , "ellanoforms_formroles.isduplicateform"
                , "ellano_appconfigurations.installedappid", "ellano_appconfigurations.uniqueid AS appuniqueid", "ellanoforms_forms.isdefault", "ellanoforms_forms.doctypeid", "ellanoforms_forms.parentformid", "ellanopermissions_roles.internalroleid", "ellanoforms_formroles.defaultsavesetting", "ellanoforms_forms.isdefaultformchanged"
                , "ellanoforms_forms.statusid"
                , "( SELECT ellano_installedapps.reportid FROM ellano_installedapps WHERE ellano_installedapps.installedappid = ellano_appconfigurations.installedappid) AS reportid", "ellano_appconfigurations.appconfigtype", "ellanoforms_formroles.jstext", "ellanoforms_formroles.refuniqueid", "ellano_appconfigurations.settingname"               
                , "CASE WHEN ellanopermissions_roles.rolename IS NULL THEN 'All'::character varying ELSE ellanopermissions_roles.rolename END AS rolename", "ellano_appconfigurations.formsize", "ellanopermissions_roles.rolename", "ellanoforms_forms.forminstalledappid")
				.LeftOuterJoin("ellanopermissions_roles", Exp.EqColumns("ellanoforms_formroles.roleid", "ellanopermissions_roles.roleid"))
				.LeftOuterJoin("ellano_appconfigurations", Exp.EqColumns("ellanoforms_formroles.appconfigurationid", "ellano_appconfigurations.appconfigurationid"))
				.LeftOuterJoin("ellanoforms_forms", Exp.EqColumns("ellanoforms_formroles.formid", "ellanoforms_forms.formid"));

            // The select carries no filter or sort, so callers add their own conditions and
            // ordering.
            return query;
		}
		
		/// <summary>
		/// Ascending by formroleid, so rows keep their insertion order when no other sort is given.
		/// </summary>
		public SortList GetDefaultSort()
		{
            SortList sortList = new SortList();

            // Only one key is used, so rows are ordered by formroleid alone.
            sortList.Add(new Sort("formroleid", SortOrder.ASC));

            return sortList;
		}
        #endregion
	}
}
