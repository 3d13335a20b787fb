/*
 * Describes the records behind dashboard widgets and navigation menus: widgets with their designs,
 * layouts, settings, and role and stage assignments, plus navigation entries, groups and items.
 * Every class here derives from BaseInfo, implements IInfo, lists field names in a nested Property
 * enum, names a table or view in __TableName and gives a default ordering through GetDefaultSort.
 * Six of the nine classes override GetQuery to build a Select on a base table with a hand-written
 * column list and joins. WidgetDesign, WidgetLayout and WidgetSetting declare no query of their
 * own. Sort keys, aliases and column names are plain strings that the compiler does not check
 * against the properties, so a renamed property or column must be changed by hand in each place.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
	/// <summary>
	/// A dashboard widget row joined with its design, layout and report. Many properties, such as
	/// PortletId, DisplayName and AssemblyClass, have no column in GetQuery and stay at their
	/// default unless some other query fills them.
	/// </summary>
	public class Widget : BaseInfo, Ellano.Platform.Data.IInfo
	{
		/// <summary>
		/// Member values follow declaration order, so inserting a name in the middle shifts the
		/// number of every later member. CreatedDate, CreatedBy, StatusId, LastUpdatedDate,
		/// StatusName, IsPublic and the other audit names have no property declared in this class.
		/// </summary>
		public enum Property
		{
			WidgetId,
			WidgetName,
			UniqueId,
			WidgetTypeId,
			WidgetFormatId,
			WidgetKey,
			IconName,
			Notes,
			WidgetUrl,
			CreatedDate,
			CreatedByName,
			CreatedBy,
			StatusId,
			Width,
			LastUpdatedBy,
			LastUpdateByName,
			LastUpdatedDate,
			StatusName,
			IsMandatory,
			ReportId,
            Height,
            X,
            Y,
            CssProperty,
            WidgetLayoutId,
            PortletId,
            WidgetLayoutName,
            IsPublic
		}
	
		
		
		public long WidgetId { get; set; }
		public string WidgetName { get; set; }
		public int WidgetTypeId { get; set; }
		public int WidgetFormatId { get; set; }
		public string UniqueId { get; set; }
		public string Notes { get; set; }
		/// <summary>
		/// GetQuery fetches widgeturl twice, once under the alias expr1 and once under its own
		/// name; only the unaliased column carries the name widgeturl.
		/// </summary>
		public string WidgetUrl { get; set; }
		public string IconName { get; set; }
		/// <summary>
		/// Filled from ellano_widgets.ismandatory.
		/// </summary>
		public bool IsMandatory { get; set; }
		public int Width { get; set; }
		public string AssemblyClass { get; set; }
		public string ThumbImgUrl { get; set; }
		public long PortletId { get; set; }
		public long PortletWidgetId { get; set; }
		public long InstalledPageId { get; set; }
		public string DisplayName { get; set; }
		public string ConfigPageUrl { get; set; }
		public string HtmlUrl { get; set; }
		public string WidgetLayoutName { get; set; }
		public string WidgetDesignName { get; set; }
		public string ImageUrl { get; set; }
		public string IsFiltarable { get; set; }
		public long DataListId { get; set; }
		public long WidgetLayoutId { get; set; }
		public string Js { get; set; }
		public string IsFilterable { get; set; }
		/// <summary>
		/// No column feeds this list, and an auto-property of reference type starts as null, so it
		/// stays null until something assigns it.
		/// </summary>
		public System.Collections.Generic.List<WidgetSetting> WidgetSettings { get; set; }
		public long ReportId { get; set; }
		public string ReportName { get; set; }
		public string ReportUniqueId { get; set; }
		public string Highlighter { get; set; }
		public string VersionNo { get; set; }
		public string AppProviders { get; set; }
		/// <summary>
		/// WidgetDesignId is the key that the first left join uses to reach ellano_widgetdesigns,
		/// which supplies HtmlUrl, WidgetDesignName and DefaultSettings.
		/// </summary>
		public long WidgetDesignId { get; set; }
		public string Parameter { get; set; }
        /// <summary>
        /// Height, X and Y are selected from ellano_widgets.height, x and y.
        /// </summary>
        public int Height { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public string StaticJsPath { get; set; }
        public string CssProperty { get; set; }
        /// <summary>
        /// Comes from the joined design row and not from the widget row, so widgets that share a
        /// design read the same value.
        /// </summary>
        public string DefaultSettings { get; set; }
        public bool ViewAllStages { get; set; }
        public string CustomHtml { get; set; }

        public string __TableName
		{
			get
			{
				// The name points at a view while GetQuery builds its own select on the base
				// table, so a change to one of the two is not reflected in the other.
				return "vw_EllanoNavigation_WidgetInfo";
			}
		}

		/// <summary>
		/// Orders by widget name, A before Z; GetQuery also selects the same column under the alias
		/// name.
		/// </summary>
		public SortList GetDefaultSort()
		{
			var retVal = new SortList();

			retVal.Add(new Sort("WidgetName", SortOrder.Ascending));

			return retVal;
		}

        /// <summary>
        /// Builds the widget query on ellano_widgets with three left joins and no WHERE clause.
        /// statusname is computed in SQL: statusid 1 gives 'Installed', and any other value, null
        /// included, gives 'Uninstalled'. The ::text cast is PostgreSQL syntax. widgetid and
        /// widgetname are also repeated under the aliases id and name.
        /// </summary>
        public override Select GetQuery()
        {
            // The select list is built by hand and is not derived from the Property enum or the
            // class properties, so adding a property here means adding its column too; a column
            // with no matching property is still fetched.
            var cols = new String[] { "ellano_widgets.widgetid",
                         "ellano_widgets.widgetname",
                         "ellano_widgets.widgettypeid",
                         "ellano_widgets.widgetformatid",
                         "ellano_widgets.notes",
                         "ellano_widgets.createddate",
                         "ellano_widgets.createdby",
                         "ellano_widgets.statusid",
                         "ellano_widgets.iconname",
                         "ellano_widgets.width",
                         "ellano_widgets.uniqueid",
                         "ellano_widgets.ismandatory",
                         "ellano_widgets.versionguid",
                         "ellano_widgets.lastupdateddate",
                         "ellano_widgets.lastupdatedby",
                         "ellano_widgets.latid",
                         "ellano_widgets.lngid",
                         "ellano_widgets.versionno",
                         "ellano_widgets.sourceid",
                         "ellano_widgets.ownerid",
                         "ellano_widgets.remoteid",
                         "ellano_widgets.tenantid",
                         "ellano_widgets.thumbimgurl",
                         "ellano_widgets.imageurl",
                         "ellano_widgets.widgeturl AS expr1",
                         "ellano_widgets.widgetlayoutid",
                         "ellano_widgetlayouts.configpageurl",
                         "ellano_widgetlayouts.widgetlayoutname",
                         "ellano_widgetlayouts.uniquename",
                         "ellano_widgetdesigns.htmlurl",
                         "ellano_widgetdesigns.widgetdesignname",
                         "ellano_widgets.js",
                         "ellano_widgets.highlighter",
                         "ellano_widgets.reportid",
                         "ellano_widgets.widgeturl",
                         "ellano_widgets.height",
                         "ellano_widgets.x",
                         "ellano_widgets.y",
                         "ellano_widgets.parameter",
                         "ellano_widgets.widgetdesignid",
                         "ellanoanalytics_reports.reportname",
                         "ellano_widgets.widgetid AS id",
                         "ellano_widgets.widgetname AS name",
                         "CASE WHEN ellano_widgets.statusid = 1 THEN 'Installed'::text ELSE 'Uninstalled'::text END AS statusname",
                         "ellano_widgets.staticjspath",
                         "ellano_widgets.cssproperty",
                         "ellano_widgets.viewallstages",
                         "ellano_widgetdesigns.defaultsettings",
                         "ellano_widgets.customhtml",
                         "ellano_widgets.ispublic"
            };
            // Left outer joins keep a widget row even when it has no design, layout or report; the
            // columns from those tables then come back null, so readers must accept null for
            // HtmlUrl, ConfigPageUrl, WidgetLayoutName, WidgetDesignName, DefaultSettings and
            // ReportName.
            var qry = new Select("ellano_widgets")
                                .Columns(cols)
                                .LeftOuterJoin("ellano_widgetdesigns", Exp.EqColumns("ellano_widgets.widgetdesignid", "ellano_widgetdesigns.widgetdesignid"))
                                .LeftOuterJoin("ellano_widgetlayouts", Exp.EqColumns("ellano_widgets.widgetlayoutid", "ellano_widgetlayouts.widgetlayoutid"))
                                .LeftOuterJoin("ellanoanalytics_reports", Exp.EqColumns("ellano_widgets.reportid", "ellanoanalytics_reports.reportid"));
            // No Where call is chained, so this Select covers every widget row, including those
            // whose statusname is 'Uninstalled'.
            return qry;
        }
    }
	
	/// <summary>
	/// A widget design row. It has no GetQuery override of its own. Widget.GetQuery reads this
	/// table's htmlurl, widgetdesignname and defaultsettings through its left join on
	/// widgetdesignid.
	/// </summary>
	public class WidgetDesign : BaseInfo, Ellano.Platform.Data.IInfo
	{
		/// <summary>
		/// The lower-case defaultsettings member matches the lower-case property of the same name.
		/// HtmlUrl and ImageUrl have no member here.
		/// </summary>
		public enum Property
		{
			WidgetDesignId,
			WidgetDesignName,
			UniqueName,
			WidgetLayoutId,
            defaultsettings
		}
	
		
		
		public long WidgetDesignId { get; set; }
		public string WidgetDesignName { get; set; }
		public string HtmlUrl { get; set; }
		public long WidgetLayoutId { get; set; }
		public string UniqueName { get; set; }
		public string ImageUrl { get; set; }
        public string defaultsettings { get; set; }

        public string __TableName
		{
			get
			{
				return "Ellano_WidgetDesigns";
			}
		}

		/// <summary>
		/// Largest WidgetDesignId first.
		/// </summary>
		public SortList GetDefaultSort()
		{
			var retVal = new SortList();

			retVal.Add(new Sort("WidgetDesignId", SortOrder.Descending));

			return retVal;
		}
	}
	
	/// <summary>
	/// WidgetLayout is the only class in this file marked Serializable. Runtime serialization also
	/// needs the base type BaseInfo to be serializable.
	/// </summary>
	[Serializable]
	public class WidgetLayout : BaseInfo, Ellano.Platform.Data.IInfo
	{
		/// <summary>
		/// WidgetLayoutName is a property and the default sort key, but it has no member in this
		/// enum.
		/// </summary>
		public enum Property
		{
			WidgetLayoutId,
			ConfigPageUrl,
			UniqueName,
			WidgetTypeId,
			IsMandatory,
			WidgetId,
			WidgetLayoutTypeId
		}
	
		
		
		public long WidgetLayoutId { get; set; }
		public string WidgetLayoutName { get; set; }
		public string ConfigPageUrl { get; set; }
		public string UniqueName { get; set; }
		public string ImageUrl { get; set; }
		/// <summary>
		/// Declared long here, while Widget.WidgetTypeId is declared int.
		/// </summary>
		public long WidgetTypeId { get; set; }
		public bool IsMandatory { get; set; }
		public long WidgetId { get; set; }
		public long WidgetLayoutTypeId { get; set; }

        public string __TableName
		{
			get
			{
				return "Ellano_WidgetLayouts";
			}
		}

		public SortList GetDefaultSort()
		{
			var retVal = new SortList();

			// Sorts on WidgetLayoutName, which Widget.GetQuery also selects from
			// ellano_widgetlayouts.
			retVal.Add(new Sort("WidgetLayoutName", SortOrder.Ascending));

			return retVal;
		}
	}
	
	/// <summary>
	/// Assigns a widget placed on a portlet to a role. IsExclude is read straight from the row; how
	/// it changes visibility is decided by the callers.
	/// </summary>
	public class WidgetRole : BaseInfo, Ellano.Platform.Data.IInfo
	{
		/// <summary>
		/// TenantId and StatusId are selected by GetQuery but have no property in this class.
		/// ViewAll, UniqueId and InternalRoleId are properties with no member here.
		/// </summary>
		public enum Property
		{
			WidgetRoleId,
			RoleId,
			WidgetId,
			RoleName,
			WidgetName,
			PortletWidgetId,
			TenantId,
			PortletName,
			PortletId,
			IsExclude,
			StatusId
		}
	
		
		
		public long WidgetRoleId { get; set; }
		public long RoleId { get; set; }
		public string RoleName { get; set; }
		public long PortletWidgetId { get; set; }
		public long WidgetId { get; set; }
		public string WidgetName { get; set; }
		/// <summary>
		/// Taken from ellano_widgets.uniqueid through the portlet-widget link.
		/// </summary>
		public string UniqueId { get; set; }
		public string PortletName { get; set; }
		public long PortletId { get; set; }
		public bool IsExclude { get; set; }
		/// <summary>
		/// Read from ellano_portletwidgets.viewall, so it belongs to the placement and is the same
		/// on every role row for one PortletWidgetId.
		/// </summary>
		public bool ViewAll { get; set; }
		/// <summary>
		/// Read from ellanopermissions_roles.internalroleid, next to RoleName.
		/// </summary>
		public long InternalRoleId { get; set; }

        public string __TableName
		{
			get
			{
				return "vw_EllanoNavigation_WidgetRoleInfo";
			}
		}

		public SortList GetDefaultSort()
		{
			var retVal = new SortList();

			// Groups rows by role, lowest RoleId first.
			retVal.Add(new Sort("RoleId", SortOrder.Ascending));

			return retVal;
		}

        /// <summary>
        /// Builds the role-assignment query from ellano_widgetroles through roles, portlet widgets
        /// and widgets. tenantid comes from the role row, so the tenant shown is the role's tenant.
        /// No WHERE clause is added, so excluded rows (isexclude true) come back as well.
        /// </summary>
        public override Select GetQuery()
        {
            // widgetid is taken from the portlet-widget link and not from the role row itself, so
            // WidgetId here is the widget placed on the portlet.
            var cols = new String[] { "ellano_widgetroles.widgetroleid",
                         "ellano_widgetroles.roleid",
                         "ellanopermissions_roles.rolename",
                         "ellano_widgets.widgetname",
                         "ellano_widgets.uniqueid",
                         "ellano_widgetroles.portletwidgetid",
                         "ellano_portletwidgets.widgetid",
                         "ellano_portletwidgets.portletid",
                         "ellano_portletwidgets.viewall",
                         "ellanopermissions_roles.tenantid",
                         "ellano_widgetroles.isexclude",
                         "ellanopermissions_roles.internalroleid",
                         "ellano_widgetroles.statusid"
            };
            // All three joins are inner joins, so a role assignment whose role, portlet widget or
            // widget row is missing drops out of the result rather than appearing with nulls.
            var qry = new Select("ellano_widgetroles").Columns(cols)
                                .InnerJoin("ellanopermissions_roles", Exp.EqColumns("ellano_widgetroles.roleid", "ellanopermissions_roles.roleid"))
                                .InnerJoin("ellano_portletwidgets", Exp.EqColumns("ellano_widgetroles.portletwidgetid", "ellano_portletwidgets.portletwidgetid"))
                                .InnerJoin("ellano_widgets", Exp.EqColumns("ellano_portletwidgets.widgetid", "ellano_widgets.widgetid"));
            // statusid is selected from ellano_widgetroles, but nothing filters on it here.
            return qry;

        }
    }
	
	/// <summary>
	/// One setting of a widget. Widget.WidgetSettings holds a list of these, but Widget.GetQuery
	/// does not load it. There is no GetQuery override here.
	/// </summary>
	public class WidgetSetting : BaseInfo, Ellano.Platform.Data.IInfo
	{
		/// <summary>
		/// PortalId and the audit names have no property in this class.
		/// </summary>
		public enum Property
		{
			WidgetSettingId,
			WidgetId,
			SettingName,
			DisplayText,
			SettingValue,
			IsRequired,
			CreatedDate,
			LobId,
			PortalId,
			CreatedByName,
			CreatedBy,
			StatusId,
			LastUpdatedBy,
			LastUpdateByName,
			LastUpdatedDate,
            PortletWidgetSettingId
		}
	
		
		
		public long WidgetSettingId { get; set; }
		public long WidgetId { get; set; }
		public string SettingName { get; set; }
		public string DisplayText { get; set; }
		public string SettingValue { get; set; }
		public bool IsRequired { get; set; }
		public long LobId { get; set; }
        /// <summary>
        /// Declared as a property and named in the enum, next to WidgetId and LobId.
        /// </summary>
        public long PortletWidgetSettingId { get; set; }
        public string __TableName
		{
			get
			{
				return "Ellano_WidgetSettings";
			}
		}

		public SortList GetDefaultSort()
		{
			var retVal = new SortList();

			// Orders settings alphabetically by SettingName.
			retVal.Add(new Sort("SettingName", SortOrder.Ascending));

			return retVal;
		}
	}
	
	/// <summary>
	/// Links a widget placed on a portlet to a stage. Widget_StageId holds the stage id and is
	/// joined to ellano_stages.stageid.
	/// </summary>
	public class WidgetStage : BaseInfo, Ellano.Platform.Data.IInfo
	{
		/// <summary>
		/// The enum's first member is WidgetRoleId, while the class property is WidgetStageId.
		/// WidgetId has no member here.
		/// </summary>
		public enum Property
		{
			WidgetRoleId,
			Widget_StageId,
			PortletWidgetId,
			StageName,
			WidgetName,
			PortletId,
			StatusId
		}
	
		
		
		/// <summary>
		/// Filled from ellano_widgetstages.widgetstageid.
		/// </summary>
		public long WidgetStageId { get; set; }
		/// <summary>
		/// Taken from ellano_portletwidgets.widgetid, so it is the widget placed on the linked
		/// portlet.
		/// </summary>
		public long WidgetId { get; set; }
		public string WidgetName { get; set; }
		public long PortletWidgetId { get; set; }
		public long Widget_StageId { get; set; }
		public long PortletId { get; set; }
		/// <summary>
		/// Comes from ellano_stages.stagename through the inner join on widget_stageid.
		/// </summary>
		public string StageName { get; set; }

        public string __TableName
		{
			get
			{
				return "vw_EllanoNavigation_WidgetStageInfo";
			}
		}

		public SortList GetDefaultSort()
		{
			var retVal = new SortList();

			// This sorts on StageId, which is neither in the Property enum nor a property of the
			// class; it only resolves if the query exposes a stageid column, which GetQuery does
			// through ellano_stages.
			retVal.Add(new Sort("StageId", SortOrder.Ascending));

			return retVal;
		}
        /// <summary>
        /// Builds the stage-assignment query from ellano_widgetstages. The stages join matches
        /// widget_stageid to stageid, so in every returned row the stageid and widget_stageid
        /// columns hold the same number.
        /// </summary>
        public override Select GetQuery()
        {
            var cols = new String[] { "ellano_widgetstages.widgetstageid",
                         "ellano_stages.stagename",
                         "ellano_widgets.widgetname",
                         "ellano_stages.stageid",
                         "ellano_widgetstages.widget_stageid",
                         "ellano_widgetstages.portletwidgetid",
                         "ellano_portletwidgets.portletid",
                         "ellano_portletwidgets.widgetid",
                         "ellano_widgetstages.statusid"
            };
            // Inner joins: a stage assignment with no matching stage, portlet widget or widget is
            // left out of the result.
            var qry = new Select("ellano_widgetstages").Columns(cols)
                                .InnerJoin("ellano_stages", Exp.EqColumns("ellano_widgetstages.widget_stageid", "ellano_stages.stageid"))
                                .InnerJoin("ellano_portletwidgets", Exp.EqColumns("ellano_widgetstages.portletwidgetid", "ellano_portletwidgets.portletwidgetid"))
                                .InnerJoin("ellano_widgets", Exp.EqColumns("ellano_portletwidgets.widgetid", "ellano_widgets.widgetid"));
            // statusid is fetched but has no property here, and no WHERE clause filters on it.
            return qry;

        }
    }
    /// <summary>
    /// A navigation entry joined with its groups. __TableName names ellano_navigationgroups, while
    /// GetQuery selects from ellano_navigation.
    /// </summary>
    public class Navigation : BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            NavigationGroupId,
            NavigationGroupName,
            IsChild,
            NavigationId,
            NavigationTypeId,
            NavigationName,
            RefId
        }



        public long NavigationGroupId { get; set; }
        public string NavigationGroupName { get; set; }
        public bool IsChild { get; set; }
        /// <summary>
        /// Read from the image column unaliased. NavigationGroup reads the same column as imageurl.
        /// </summary>
        public string Image { get; set; }
        public long NavigationId { get; set; }
        public int NavigationTypeId { get; set; }
        public string NavigationName { get; set; }
        /// <summary>
        /// Holds either a role id or a company id. The left joins fill RoleName or CompanyName from
        /// whichever table has a row with this id.
        /// </summary>
        public long RefId { get; set; }
        public string CompanyName { get; set; }
        public string RoleName { get; set; }
        public string __TableName
        {
            get
            {
                return "ellano_navigationgroups";
            }
        }

        /// <summary>
        /// Builds the navigation query from ellano_navigation, inner-joined to its groups and
        /// filtered by refid against a union of role and company ids.
        /// </summary>
        public override Select GetQuery()
        {
            // The columns name navigationgroups, companies and roles, which are joined to the
            // navigation rows below.
            var cols = new String[] { "ellano_navigationgroups.navigationgroupid",
                         "ellano_navigationgroups.navigationgroupname",
                         "ellano_navigationgroups.ischild" , 
                         "ellano_navigationgroups.image" , 
                         "ellano_navigationgroups.navigationid",
                         "ellano_navigation.navigationtypeid",
                         "ellano_navigation.navigationname",
                         "ellano_navigation.refid",
                "galmeliocrm_companies.companyname",
       "ellanopermissions_roles.rolename"
                
            };
            // Role ids are taken from user-role assignments rather than the roles table, so a
            // navigation row whose refid is a role no user holds is filtered out.
            var subqry1 = new Select("ellanopermissions_userroles").Columns(new String[] { "roleid as refid" });
            // Every company id is listed with no condition. The refid alias gives both selects the
            // same column name for the union.
            var subqry2 = new Select("galmeliocrm_companies").Columns(new String[] { "companyid as refid" });
            var subqry = subqry1.Union(subqry2);
            // Only navigation rows whose refid matches a user role's role id or a company id are
            // returned; UNION removes duplicate ids before the IN test. Because role ids and
            // company ids share one list, the same number in both tables matches either kind.
            var qry = new Select("ellano_navigation")
                        .Columns(cols)
                        .InnerJoin("ellano_navigationgroups", Exp.EqColumns("ellano_navigation.navigationid", "ellano_navigationgroups.navigationid"))
                        .LeftOuterJoin("galmeliocrm_companies", Exp.EqColumns("galmeliocrm_companies.companyid", "ellano_navigation.refid"))
                        .LeftOuterJoin("ellanopermissions_roles", Exp.EqColumns("ellanopermissions_roles.roleid", "ellano_navigation.refid"))
                        .Where(Exp.In("ellano_navigation.refid", subqry))
                      

                        ;
            // Because the groups join is an inner join on navigationid, a navigation row with
            // three groups comes back three times and a row with no group not at all.
            return qry;
            
        }


        public SortList GetDefaultSort()
        {
            var retVal = new SortList();

            // The key is the lower-case column name navigationid, unlike the mixed-case keys in
            // the widget classes.
            retVal.Add(new Sort("navigationid", SortOrder.Ascending));

            return retVal;
        }
    }
    /// <summary>
    /// A navigation group with its navigation entry, image, icon, footer flag and position.
    /// </summary>
    public class NavigationGroup : BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            NavigationGroupId,
            NavigationGroupName,
            IsChild,
            NavigationId,
            NavigationTypeId,
            NavigationName,
            RefId,
            IsFooter
        }



        public long NavigationGroupId { get; set; }
        public string NavigationGroupName { get; set; }
        public bool IsChild { get; set; }
        /// <summary>
        /// Filled through the alias image as imageurl.
        /// </summary>
        public string ImageUrl { get; set; }
        public long NavigationId { get; set; }
        public int NavigationTypeId { get; set; }
        public string NavigationName { get; set; }
        public long RefId { get; set; }
        public string CompanyName { get; set; }
        public string RoleName { get; set; }
        /// <summary>
        /// Read from ellano_navigationgroups.isfooter.
        /// </summary>
        public bool IsFooter { get; set; }
        public string Icon { get; set; }
        /// <summary>
        /// Filled from the index column, which is also the default sort key.
        /// </summary>
        public int Index { get; set; }
        public string __TableName
        {
            get
            {
                return "ellano_navigationgroups";
            }
        }

        /// <summary>
        /// Starts from ellano_navigationgroups and inner-joins ellano_navigation, so a group whose
        /// navigationid matches no navigation row is dropped. Unlike Navigation.GetQuery, there is
        /// no refid filter, so groups are returned whatever their refid holds.
        /// </summary>
        public override Select GetQuery()
        {
            var cols = new String[] { "ellano_navigationgroups.navigationgroupid",
                         "ellano_navigationgroups.index",
                         "ellano_navigationgroups.statusid",
                         "ellano_navigationgroups.navigationgroupname",
                         "ellano_navigationgroups.ischild" , 
                         "ellano_navigationgroups.image as imageurl" , 
                         "ellano_navigationgroups.navigationid",
                         "ellano_navigation.navigationtypeid",
                         "ellano_navigation.navigationname",
                         "ellano_navigation.refid",
                         "galmeliocrm_companies.companyname",
                         "ellanopermissions_roles.rolename",
                         "ellano_navigationgroups.isfooter",
                         "ellano_navigationgroups.icon"
            };
            // The company and role joins both match on refid, so one navigation row can pick up a
            // company name, a role name, both or neither, depending on which table holds that id.
            var qry = new Select("ellano_navigationgroups")
                        .Columns(cols)
                        .InnerJoin("ellano_navigation", Exp.EqColumns("ellano_navigation.navigationid", "ellano_navigationgroups.navigationid"))
                        .LeftOuterJoin("galmeliocrm_companies", Exp.EqColumns("galmeliocrm_companies.companyid", "ellano_navigation.refid"))
                      .LeftOuterJoin("ellanopermissions_roles", Exp.EqColumns("ellanopermissions_roles.roleid", "ellano_navigation.refid")) ;
            // statusid is selected but not filtered, so inactive groups are included.
            return qry;

        }


        public SortList GetDefaultSort()
        {
            var retVal = new SortList();

            // The sort key is the lower-case column name; index is an SQL keyword in many
            // dialects, so it may need quoting when the sort is rendered.
            retVal.Add(new Sort("index", SortOrder.Ascending));

            return retVal;
        }
    }
    /// <summary>
    /// A menu entry inside a navigation group. The group's parent is exposed as ParentGroupId
    /// through the alias parentid as parentgroupid.
    /// </summary>
    public class NavigationItem : BaseInfo, Ellano.Platform.Data.IInfo
    {
        /// <summary>
        /// MappingId has no property in this class. ItemName, ItemId, Icon and the other display
        /// fields have no member here.
        /// </summary>
        public enum Property
        {
            NavigationItemId,
            NavigationGroupId,
            NavigationGroupName,
            IsChild,
            ParentGroupId,
            MappingId
        }



        public long NavigationItemId { get; set; }
        public string NavigationGroupName { get; set; }
        public long NavigationGroupId { get; set; }
        /// <summary>
        /// Filled from navigationgrouptypename through the alias navigationgrouptype.
        /// </summary>
        public int NavigationGroupType { get; set; }
        public bool IsChild { get; set; }
        /// <summary>
        /// Holds the resolved display name from the itemname CASE, while NavigationItemName holds
        /// the row's own stored itemname.
        /// </summary>
        public string ItemName { get; set; }
        public long ItemId { get; set; }
        /// <summary>
        /// Read from the parentid of the item's group, not of the item itself.
        /// </summary>
        public long ParentGroupId { get; set; }
        public string Icon { get; set; }
        public string ImageUrl { get; set; }
        public string NavigationItemName { get; set; }
        public string OnClick { get; set; }
        public string SvgIconUrl { get; set; }
        /// <summary>
        /// Read from ellano_navigationitems.isgroup.
        /// </summary>
        public bool IsGroup { get; set; }
        public int Index { get; set; }
        public string __TableName
        {
            get
            {
                return "ellano_navigationitems";
            }
        }

        public override Select GetQuery()
        {
            // itemid takes the first positive id in the order app, report, dashboard, app group,
            // report group, dashboard group, otherwise 0. For example appid 0, reportid 12 and
            // dashboardid 5 gives 12.
            var cols = new String[] { "ellano_navigationitems.navigationitemid",
                         "ellano_navigationitems.index",
                         "ellano_navigationitems.svgiconurl",
                         "ellano_navigationitems.statusid",
                         "ellano_navigationgroups.navigationgroupname",
                         "ellano_navigationgroups.ischild", 
                         "ellano_navigationgroups.parentid as parentgroupid",
                         "ellano_navigationitems.navigationgrouptypename as navigationgrouptype",
                         "ellano_navigationitems.navigationgroupid",
                         "ellano_navigationitems.mappingid",
               "case when ellano_navigationitems.appid>0 then ellano_navigationitems.appid when ellano_navigationitems.reportid>0 then ellano_navigationitems.reportid when ellano_navigationitems.dashboardid>0 then ellano_navigationitems.dashboardid when ellano_navigationitems.appgroupid>0 then ellano_navigationitems.appgroupid when ellano_navigationitems.reportgroupid>0 then ellano_navigationitems.reportgroupid when ellano_navigationitems.dashboardgroupid>0 then ellano_navigationitems.dashboardgroupid else 0 end as itemid",
			   " case when ellano_navigationitems.dashboardid>0 then ellano_portlets.portletname when ellano_navigationitems.appid>0 then ellano_installedapps.apptitle when ellano_navigationitems.reportid>0 then ellanoanalytics_reports.reportname when ellano_navigationitems.dashboardgroupid>0 then ellano_portletgroups.portletgroupname when ellano_navigationitems.appgroupid>0 then ellano_appgroups.appgroupname when ellano_navigationitems.reportgroupid>0 then ellanoanalytics_reportgroups.groupname  else ellano_navigationitems.itemname end as itemname" ,
                         "ellano_navigationitems.icon",
                         "ellano_navigationitems.imageurl",
                         "ellano_navigationitems.itemname as navigationitemname",
                         "ellano_navigationitems.onclick",
                         "ellano_navigationitems.isgroup"
            };
            // The itemname CASE checks dashboard, app, report, dashboard group, app group, then
            // report group, which is a different order from itemid. For example, appid 7 with
            // dashboardid 5 gives itemid 7 but the portlet name of dashboard 5. If the chosen id
            // has no joined row, say reportid 12 with no report 12, the left join yields null and
            // itemname is null rather than the stored name. The join to ellano_navigation on
            // itemtypeid selects no column, so it only drops items whose itemtypeid matches no
            // navigation row.
            var qry = new Select("ellano_navigationitems")
                        .Columns(cols)
                        .InnerJoin("ellano_navigationgroups", Exp.EqColumns("ellano_navigationgroups.navigationgroupid", "ellano_navigationitems.navigationgroupid"))
                        .InnerJoin("ellano_navigation", Exp.EqColumns("ellano_navigation.navigationid", "ellano_navigationitems.itemtypeid"))
              .LeftOuterJoin("ellano_installedapps", Exp.EqColumns("ellano_installedapps.installedappid", "ellano_navigationitems.appid"))
              .LeftOuterJoin("ellano_portlets", Exp.EqColumns("ellano_portlets.portletid", "ellano_navigationitems.dashboardid"))
              .LeftOuterJoin("ellanoanalytics_reports", Exp.EqColumns("ellanoanalytics_reports.reportid", "ellano_navigationitems.reportid"))
              .LeftOuterJoin("ellano_portletgroups", Exp.EqColumns("ellano_portletgroups.portletgroupid", "ellano_navigationitems.dashboardgroupid"))
              .LeftOuterJoin("ellano_appgroups", Exp.EqColumns("ellano_appgroups.appgroupid", "ellano_navigationitems.appgroupid"))
              .LeftOuterJoin("ellanoanalytics_reportgroups", Exp.EqColumns("ellanoanalytics_reportgroups.reportgroupid", "ellano_navigationitems.reportgroupid"))
            
        ;
            // statusid is fetched but not filtered, so items of every status come back.
            return qry;

        }


        public SortList GetDefaultSort()
        {
            var retVal = new SortList();

            // Items are ordered by their index column, lowest first.
            retVal.Add(new Sort("index", SortOrder.Ascending));

            return retVal;
        }
    }
}
