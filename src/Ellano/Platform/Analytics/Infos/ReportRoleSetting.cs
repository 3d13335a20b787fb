/*
 * Holds one setting that ties a report to an installed app and an app permission, with the app's
 * title and the permission's setting name read alongside. GetQuery starts from the settings table
 * and left-joins installed apps and app permissions, so each setting row comes back even when a
 * lookup finds nothing. __TableName names the settings table itself, and GetDefaultSort puts the
 * highest ids first.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Analytics.Infos
{    
    ///<summary>
    ///Entity : ReportRoleSettings(Info Class)
    ///</summary>
    public class ReportRoleSetting : BaseInfo, IInfo
    {
        ///<summary>
        ///ReportRoleSettingId
        ///</summary>
        public long ReportRoleSettingId { get; set; }
        ///<summary>
        ///ReportId
        ///</summary>
        public long ReportId { get; set; }
        ///<summary>
        ///InstalledAppId
        ///</summary>
        public long InstalledAppId { get; set; }
        ///<summary>
        ///AppPermissionId
        ///</summary>
        public long AppPermissionId { get; set; }
        ///<summary>
        ///AppTitle
        ///</summary>
        public string AppTitle { get; set; }
        ///<summary>
        ///SettingName
        ///</summary>
        public string SettingName { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanoanalytics_reportrolesettings";
            }

        }

        /// <summary>
        /// Lists only the four id fields; AppTitle and SettingName are not included.
        /// </summary>
        public enum Property
        {
            ReportRoleSettingId,
            InstalledAppId,
            AppPermissionId,
            ReportId,
        }

        public override Select GetQuery()
        {
            // apppermissionid is taken from the permissions table, not the settings table. With no
            // matching permission it comes back null even when the setting row holds an id.
            string[] WithTable = new string[] { "ellanoanalytics_reportrolesettings.reportrolesettingid",
                                                "ellanoanalytics_reportrolesettings.reportid",
                                                "ellanoanalytics_reportrolesettings.installedappid",
                                                "ellanopermissions_apppermissions.apppermissionid",
                                                "ellano_installedapps.apptitle",
                                                "ellanopermissions_apppermissions.settingname",
                                                "ellanopermissions_apppermissions.versionguid" };

            // Left outer joins keep every setting row. For example, a setting whose installedappid
            // has no row in installed apps still appears, with a null AppTitle.
            return new Select("ellanoanalytics_reportrolesettings")
                    .Columns(WithTable)
                    .LeftOuterJoin("ellano_installedapps", Exp.EqColumns("ellano_installedapps.installedappid", "ellanoanalytics_reportrolesettings.installedappid"))
                    .LeftOuterJoin("ellanopermissions_apppermissions", Exp.EqColumns("ellanopermissions_apppermissions.apppermissionid", "ellanoanalytics_reportrolesettings.apppermissionid"));
        }
        /// <summary>
        /// Sorts by ReportRoleSettingId descending, so the row with the highest id comes first.
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList()
            {
                { new Sort("ReportRoleSettingId", Ellano.Data.Enums.SortOrder.Descending) }
            };
        }
    }
}
