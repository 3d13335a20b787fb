/*
 * Holds one app configuration entry in a form that refers to other records by UniqueKey or
 * unique-id string, rather than by the numeric ids of the Infos AppConfiguration. Permission,
 * AppConfigType, SettingUrlType and FormSize are enums here, where the Infos class keeps plain
 * numbers. A form or linked widget can travel along whole in FormData and LinkWidgetObj.
 */
using System.Collections.Generic;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class AppConfiguration : BaseProvider
    {
        #region #1 Constructors 'Public'
        public AppConfiguration()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string SettingName { get; set; }
        public string SettingUrl { get; set; }
        public UniqueKey RoleSetting { get; set; }
        public PermissionLevel Permission { get; set; }
        public UniqueKey UniqueKey { get; set; }
        public Themes.Enums.AppConfigType AppConfigType { get; set; }
        public string Icon { get; set; }
        public bool IsDefault { get; set; }   
        public long WidgetId { get; set; }
        public UniqueKey AppName { get; set; }
        public string JsFunction { get; set; }
        public bool Ungrouped { get; set; }
        public long PropertyIndex { get; set; }
        public UniqueKey FormUniqueKey { get; set; }
        public Apps.Enums.SettingUrlType SettingUrlType { get; set; }
        public UniqueKey FormAppName { get; set; }
        public string SettingDesignHtml { get; set; }
        public string FormPrimaryColumn { get; set; }
        public string DynamicJs { get; set; }
        public Forms.Providers.FormExport FormData { get; set; }
        public string SystemName { get; set; }
        public string Description { get; set; }
        public string RefUniqueId { get; set; }
        public Themes.Enums.Size FormSize { get; set; }
        public bool ExcludeFromLock { get; set; }
        public List<Forms.Providers.FormRoleExport> FormRoles { get; set; }
        /// <summary>
        /// Links are given by unique id or name for the widget, dashboard, dashboard group, app and
        /// proc, instead of the LinkWidgetId, LinkDashboardId and LinkDashboardGroupId numbers used
        /// by the Infos class.
        /// </summary>
        public string LinkWidgetUniqueId { get; set; }
        public string LinkDashboardName { get; set; }
        public string LinkDashboardGroupName { get; set; }
        public string LinkAppUniqueId { get; set; }
        public string LinkProcName { get; set; }
        public Themes.Providers.Widget LinkWidgetObj { get; set; }
        public string GroupName { get; set; }
        #endregion
    }
}
