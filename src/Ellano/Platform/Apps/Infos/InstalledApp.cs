/*
 * Describes an app installed in a tenant and how to load it. GetQuery reads the
 * ellano_installedapps table and left-joins user apps, app keys, modules, module types, developer
 * orgs, app groups, app permissions, document properties and document types. The joined values
 * fill the name fields next to their ids. GetDefaultSort orders the results by title. The Property
 * enum and __TableName give names alongside the query and are not built from it.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// Main record for an app installed in a tenant. It collects module, developer, group,
    /// permission, lock property and default document type details through joins.
    /// </summary>
    public class InstalledApp : BaseInfo, IInfo
    {
        /// <summary>
        /// installedappid is also the key for the left join to ellano_userapps. That join adds one
        /// result row per matching user app, so an app linked to several user apps appears several
        /// times.
        /// </summary>
        public long InstalledAppId { get; set; }
        public string AppTitle { get; set; }
        public string IconName { get; set; }
        public string Description { get; set; }
        public string AppColor { get; set; }
        public int AppIndex { get; set; }
        public string AppImage { get; set; }
        public string RefId { get; set; }
        public string BgColor { get; set; }
        public long ReportId { get; set; }
        public string TemplateText { get; set; }
        public string HeaderText { get; set; }
        /// <summary>
        /// IsInstalled has no column in the select list.
        /// </summary>
        public bool IsInstalled { get; set; }
        public bool IsDynamic { get; set; }
        public int AppProviderTypeId { get; set; }
        /// <summary>
        /// The select reads the uniqueid column twice: once under its own name and once aliased
        /// appprovideruniqueid. UniqueId and AppProviderUniqueId therefore hold the same value for
        /// a loaded row.
        /// </summary>
        public string UniqueId { get; set; }
        public string Js { get; set; }
        /// <summary>
        /// ViewGroupId has no selected column, while ViewRoleSetting is read from viewrolesetting.
        /// </summary>
        public long ViewGroupId { get; set; }
        public string ViewRoleSetting { get; set; }
        /// <summary>
        /// DefaultWidgetId is not selected, though the default widget template text and parameters
        /// are.
        /// </summary>
        public long DefaultWidgetId { get; set; }
        public long ParentAppId { get; set; }
        public long AppGroupId { get; set; }
        /// <summary>
        /// appkeyid drives the join to ellano_appkeys. That key's uniqueid comes back aliased
        /// appkeyname, which has no property on this class.
        /// </summary>
        public long AppKeyId { get; set; }
        public string DefaultWidgetTemplateText { get; set; }
        public string DefaultWidgetParameters { get; set; }
        /// <summary>
        /// DevOrgName is reached through the module, because ellanocmn_devorgs is joined on
        /// modules.devorgid.
        /// </summary>
        public string DevOrgName { get; set; }
        public long DevOrgId { get; set; }
        public string ModuleTypeName { get; set; }
        /// <summary>
        /// ModuleTypeId comes from modules.moduletypeid, not from the app row. ModuleTypeName comes
        /// from the module types join on that id.
        /// </summary>
        public long ModuleTypeId { get; set; }
        public string ModuleName { get; set; }
        /// <summary>
        /// ModuleId is read from the app row, so it keeps its value even when no module row matches
        /// and ModuleName is null.
        /// </summary>
        public long ModuleId { get; set; }
        public long GroupId { get; set; }
        public bool EnableStage { get; set; }
        public string AppProviderUniqueId { get; set; }
        public bool WishList { get; set; }
        public bool IsDuplicate { get; set; }
        public long DuplicateId { get; set; }
        /// <summary>
        /// AppGroupName comes from the ellano_appgroups join on appgroupid and is null when the
        /// group id matches no row.
        /// </summary>
        public string AppGroupName { get; set; }
        public string AppVersion { get; set; }
        /// <summary>
        /// apppermissionid joins ellanopermissions_apppermissions. That table's settingname and
        /// systemname are selected but have no property here.
        /// </summary>
        public long AppPermissionId { get; set; }
        /// <summary>
        /// DefaultDocTypeId drives the join to ellanoforms_doctypes, which supplies
        /// DocTypeTableName and PrimaryKeyColumn. Both are null when no doc type matches.
        /// </summary>
        public long DefaultDocTypeId { get; set; }
        public string DocTypeTableName { get; set; }
        public string PrimaryKeyColumn { get; set; }
        public string ImageUrl { get; set; }
        /// <summary>
        /// FileData, ImageUrl-driven uploads and similar UI-only members such as WishList, DevOrgId
        /// and GroupId are not filled by GetQuery. They carry values only when set elsewhere.
        /// </summary>
        public File FileData { get; set; }
        /// <summary>
        /// DisplayText, ReverseText, RoleIds and IsSystemLock are read directly from the app row.
        /// </summary>
        public string DisplayText { get; set; }
        public string ReverseText { get; set; }
        public string RoleIds { get; set; }
        public bool IsSystemLock { get; set; }
        /// <summary>
        /// LockAppliedOn holds a document property id. The ellanoforms_docproperties join on it
        /// returns the property name aliased lockappliedonname, which feeds LockAppliedOnName.
        /// </summary>
        public long LockAppliedOn { get; set; }
        public string LockAppliedOnName { get; set; }
        /// <summary>
        /// The flags, paths and display values from here to EnableBackwardStage are plain columns
        /// of the app row.
        /// </summary>
        public bool IsSyncEnabled { get; set; }
        public bool EnableSeriesExport { get; set; }
        public bool EnablePermissionsExport { get; set; }
        public int AppTypeId { get; set; }
        public string VersionFilePath { get; set; }
        public bool IsUpdateAvailable { get; set; }
        public string ProviderType { get; set; }
        public string SvgIconUrl { get; set; }
        public int DisplayIndex { get; set; }
        public bool IsPublic { get; set; }
        public bool EnableBackwardStage { get; set; }
        /// <summary>
        /// The Property enum holds names such as VersionGuid, StatusId, StatusName, GroupName,
        /// Module and IsLatestVersion that have no property on this class. It is not a list of the
        /// class's members.
        /// </summary>
        public enum Property
        {
            InstalledAppId,
            AppTitle,
            AppIndex,
            ParentAppId,
            UniqueId,
            RefId,
            VersionGuid,
            AppGroupId,
            StatusId,
            GroupName,
            StatusName,
            AppProviderTypeId,
            GroupId,
            DuplicateId,
            Module,
            AppVersion,
            IsDynamic,
            AppPermissionId,
            ReportId,
            AppKeyId,
            DefaultDocTypeId,
            EnableStage,
            LockAppliedOn,
            EnableSeriesExport,
            EnablePermissionsExport,
            DisplayIndex,
            AppStatusId,
            DefaultPermissionId,
            DefaultReportId,
            Enabled,
            InstalledStatus,
            IsArchived,
            IsDevelopment,
            IsDisplay,
            IsHided,
            IsLatestVersion,
            IsSyncEnabled,
            AppTypeId
        }
        /// <summary>
        /// __TableName gives the view vw_ellano_installedapps, while GetQuery selects from the base
        /// table ellano_installedapps. The two name different objects.
        /// </summary>
        public string __TableName
        {
            get { return "vw_ellano_installedapps"; }
        }
        /// <summary>
        /// Every join is a left outer join, so an app is returned even when its module, group,
        /// permission, lock property or default document type is absent. In that case the joined
        /// columns are null.
        /// </summary>
        public override Select GetQuery()
        {
            // Column names are lower case, and aliases rename several of them. statusid is read
            // twice, plain and as appstatusid. tenantid, versionguid, userinstalledappid and
            // islatestversion are selected without a matching property here.
            string[] selectQuery =
            {            
                "ellano_installedapps.installedappid",
                "ellano_installedapps.apptitle",
                "ellano_installedapps.appindex",
                "ellano_installedapps.tenantid",
                "ellano_installedapps.appcolor",
                "ellano_installedapps.versionguid",
                "ellano_installedapps.isdynamic",
                "ellano_installedapps.refid",
                "ellano_installedapps.iconname",
                "ellano_installedapps.description",
                "ellano_installedapps.parentappid",
                "ellano_installedapps.appgroupid",
                "ellano_installedapps.reportid",
                "ellano_installedapps.statusid",               
                "ellano_installedapps.statusid AS appstatusid",
                "ellano_installedapps.appkeyid",               
                "ellano_appkeys.uniqueid AS appkeyname",
                "ellano_installedapps.uniqueid",
                "ellano_installedapps.uniqueid AS appprovideruniqueid",
                "ellano_installedapps.defaultwidgettemplatetext",
                "ellano_installedapps.defaultwidgetparameters",
                "ellano_userapps.installedappid AS userinstalledappid",
                "ellano_installedapps.appprovidertypeid",
                "ellano_installedapps.viewrolesetting",
                "ellano_installedapps.duplicateid",
                "ellano_installedapps.isduplicate",
                "ellano_installedapps.moduleid",
                "modules.modulename",
                "modules.moduletypeid" ,
                "modules.devorgid",
                "ellanocmn_moduletypes.moduletypename",                
                "ellanocmn_devorgs.devorgname",
                "ellano_appgroups.appgroupname",
                "ellano_installedapps.appversion",
                "ellano_installedapps.apppermissionid",
                "ellanopermissions_apppermissions.settingname" ,
                "ellanopermissions_apppermissions.systemname",
                "ellano_installedapps.enablestage" ,
                "ellano_installedapps.defaultdoctypeid",
                "ellanoforms_doctypes.doctypetablename" ,
                "ellanoforms_doctypes.primarykeycolumn",
                "ellano_installedapps.imageurl" ,
                "ellano_installedapps.reversetext",
                "ellano_installedapps.displaytext",
                "ellano_installedapps.issystemlock",
                "ellano_installedapps.roleids",
                "ellano_installedapps.lockappliedon",
                "ellano_installedapps.issyncenabled" ,
                "ellanoforms_docproperties.docpropertyname as lockappliedonname",
                "ellano_installedapps.enableseriesexport",
                "ellano_installedapps.enablepermissionsexport",
                "ellano_installedapps.apptypeid",
                "ellano_installedapps.versionfilepath",
                "ellano_installedapps.isupdateavailable",
                "ellano_installedapps.providertype",
                "ellano_installedapps.svgiconurl",
                "ellano_installedapps.displayindex",
                "ellano_installedapps.ispublic" ,
                "ellano_installedapps.enablebackwardstage",
                "ellano_installedapps.islatestversion"
            };
            // moduletypes and devorgs join through the modules alias rather than through the app.
            // They are therefore null whenever the module is null.
            return new Select("ellano_installedapps").Columns(selectQuery)
            .LeftOuterJoin("ellano_userapps", Exp.EqColumns("ellano_installedapps.installedappid", "ellano_userapps.installedappid"))
            .LeftOuterJoin("ellano_appkeys", Exp.EqColumns("ellano_installedapps.appkeyid", "ellano_appkeys.appkeyid"))
            .LeftOuterJoin("ellanocmn_modules modules", Exp.EqColumns("ellano_installedapps.moduleid", "modules.moduleid"))
                .LeftOuterJoin("ellanocmn_moduletypes", Exp.EqColumns("modules.moduletypeid", "ellanocmn_moduletypes.moduletypeid"))
            .LeftOuterJoin("ellanocmn_devorgs", Exp.EqColumns("modules.devorgid", "ellanocmn_devorgs.devorgid"))
            .LeftOuterJoin("ellano_appgroups", Exp.EqColumns("ellano_installedapps.appgroupid", "ellano_appgroups.appgroupid"))
            .LeftOuterJoin("ellanopermissions_apppermissions", Exp.EqColumns("ellano_installedapps.apppermissionid", "ellanopermissions_apppermissions.apppermissionid"))
            .LeftOuterJoin("ellanoforms_docproperties", Exp.EqColumns("ellano_installedapps.lockappliedon", "ellanoforms_docproperties.docpropertyid"))
            .LeftOuterJoin("ellanoforms_doctypes", Exp.EqColumns("ellano_installedapps.defaultdoctypeid", "ellanoforms_doctypes.doctypeid"));

        }
        /// <summary>
        /// StageUpdateTable has no column in the select and is set only by callers.
        /// </summary>
        public string StageUpdateTable { get; set; }
        /// <summary>
        /// Apps are listed alphabetically by title.
        /// </summary>
        public SortList GetDefaultSort()
        {
            // A new SortList is built on each call, so a caller that changes the returned list
            // does not affect later calls.
            SortList sortQuery = new SortList();
            // Only AppTitle is a sort key, so the database decides the order of apps that share a
            // title.
            sortQuery.Add(new Sort("AppTitle", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
