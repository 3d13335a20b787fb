/*
 * Info row for a portability provider, with the query that reads it. GetQuery selects the
 * provider's own columns and left-joins installed apps, app permissions and reports to add
 * AppTitle, SettingName and ReportName. The Property enum supplies field names as strings; the
 * request class's duplicate-name check uses PortabilityProviderName and PortabilityProviderId this
 * way. GetDefaultSort orders by PortabilityProviderId ascending.
 */
using System.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Sql = Ellano.Data.Sql;

namespace Ellano.Platform.Portability.Infos
{
    public class PortabilityProvider : BaseInfo, IInfo
    {     
              
        public enum Property
        {
            PortabilityProviderId,
            VersionGuid,
            PortabilityProviderName,
            ImportFormatId,
            TenantId,
            ImportKey,
            SystemName,
            ControllerClass,
            UniqueId,
            AppId,
            RoleSetting,
            AppTitle,
            SettingName,
            InstalledAppId,
            ReportId

        }
        public long PortabilityProviderId { get; set; }
        public string PortabilityProviderName { get; set; }
        public string Description { get; set; }
        public string UniqueId { get; set; }

        public long AppId { get; set; }
        public string AppTitle { get; set; }
        public long RoleSetting { get; set; }
        public string SettingName { get; set; }

        public long InstalledAppId { get; set; }

        public long ReportId { get; set; }
        public string ReportName { get; set; }

        public int ExecutionTypeId { get; set; }
        public string FlatTableName { get; set; }
        public string RemoteId { get; set; }

        public string __TableName => "vw_ellanoportable_portabilityproviders";
        public override Sql.Select GetQuery()
        {

            // AppTitle, SettingName and ReportName come from the joined tables; every other value
            // is read from the provider table itself.
            string[] columns = new string[] { "ellanoportable_portabilityproviders.portabilityproviderid", "ellanoportable_portabilityproviders.portabilityprovidername", "ellanoportable_portabilityproviders.description", "ellanoportable_portabilityproviders.uniqueid", "ellanoportable_portabilityproviders.statusid", "ellanoportable_portabilityproviders.versionguid", "ellanoportable_portabilityproviders.createddate", "ellanoportable_portabilityproviders.createdby", "ellanoportable_portabilityproviders.lastupdateddate", "ellanoportable_portabilityproviders.lastupdatedby", "ellanoportable_portabilityproviders.latid", "ellanoportable_portabilityproviders.lngid", "ellanoportable_portabilityproviders.sourceid", "ellanoportable_portabilityproviders.ownerid", "ellanoportable_portabilityproviders.remoteid", "ellanoportable_portabilityproviders.tenantid", "ellanoportable_portabilityproviders.ipaddress", "ellanoportable_portabilityproviders.deviceid", "ellanoportable_portabilityproviders.installedappid", "ellanoportable_portabilityproviders.appid", "ellanoportable_portabilityproviders.rolesetting", "ellano_installedapps.apptitle", "ellanopermissions_apppermissions.settingname", "ellanoportable_portabilityproviders.executiontypeid", "ellanoportable_portabilityproviders.flattablename", "ellanoportable_portabilityproviders.reportid", "ellanoportable_portabilityproviders.remoteid", "ellanoanalytics_reports.reportname" };

            // The installed-app join matches installedappid against the provider's appid column,
            // not its installedappid column, and the permission join matches apppermissionid
            // against rolesetting. All three joins are left outer, so a missing app, permission or
            // report leaves only its name null.
            return new Sql.Select("ellanoportable_portabilityproviders")
                .Columns(columns)
                .LeftOuterJoin("ellano_installedapps", Exp.EqColumns("ellano_installedapps.installedappid","ellanoportable_portabilityproviders.appid"))
                .LeftOuterJoin("ellanopermissions_apppermissions", Exp.EqColumns("ellanopermissions_apppermissions.apppermissionid", "ellanoportable_portabilityproviders.rolesetting"))
                .LeftOuterJoin("ellanoanalytics_reports", Exp.EqColumns("ellanoanalytics_reports.reportid", "ellanoportable_portabilityproviders.reportid"))
                ;
        }

        public SortList GetDefaultSort()
        {
            SortList funcSort = new SortList();
            // Ascending by id, so providers list in the order their ids were assigned.
            funcSort.Add(new Sort("PortabilityProviderId", SortOrder.Ascending));
            return funcSort;
        }

    }
}
