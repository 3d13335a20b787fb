using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Keys;
using Ellano.Platform.DataSources.Infos;
using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Infos
{
    /// <summary>
    /// Read model of an integration service, with its settings, form, report and data API.
    /// </summary>
    [Serializable]
    public partial class Service : BaseInfo, IInfo
    {
        public long ServiceId { get; set; }

        public long ProviderId { get; set; }

        public List<string> ParentServiceUniqueId { get; set; }   

        public string ResponseServiceUniqueId { get; set; }

        public string ServiceName { get; set; }

        public string ServiceCode { get; set; }

        public string UniqueId { get; set; }

        public  String  BusinessControllerClass { get; set; }

        public string IntegrationUniqueId { get; set; }
        public string SearchText { get; set; }
        public long FormId { get; set; }

        public long ReportId { get; set; } 

        public string WhereClause { get; set; }

        public DataApi DataApiInfo { get; set; }

        public int MethodTypeId { get; set; }

        public int ServiceTypeId { get; set; }

        public long DataApiId { get; set; }

        public List<ServiceSetting> ServiceSettings { get; set; }

        public long ResponseServiceId { get; set; }

        public bool IsCustomJson { get; set; }

        public string Url { get; set; }

        public long IntegrationProviderId { get; set; }

        public bool EnableLog { get; set; }
        /// <summary>
        /// An empty or null SearchText adds no condition, so the filter matches everything.
        /// </summary>
        public Exp GetSearchFilter()
        {
            Exp exp = new Exp();
            if (!string.IsNullOrEmpty(this.SearchText)) exp &= Exp.Contains(Service.Property.ServiceName.ToString(), this.SearchText, true);
            return exp;
        }
        

        #region IInfo implementation
            public enum Property
            {
                ServiceId, ServiceName,UniqueId,ServiceTypeId,MethodTypeId	,BusinessControllerClass, ProviderId, IntegrationProviderId, StatusId, DataApiId 
            }

        /// <summary>
        /// The left join to service settings returns one row per setting. For example, a service
        /// with three settings comes back as three rows; with none, it comes back as one row with
        /// null setting columns.
        /// </summary>
        public override Select GetQuery()
        {
            string[] columns = { 
                "ellanointegrations_services.serviceid",
"ellanointegrations_services.providerid",
"ellanointegrations_services.parentserviceid",
"ellanointegrations_services.responseserviceid",
"ellanointegrations_services.servicename",
"ellanointegrations_services.servicecode",
"ellanointegrations_services.servicetypeid",
"ellanointegrations_services.dataapiid",
"ellanointegrations_services.methodtypeid",
"ellanointegrations_services.iscustomjson",
"ellanointegrations_services.url",
"ellanointegrations_services.bussinesscontrollerclass",
"ellanointegrations_services.integrationproviderid",
"ellanointegrations_services.enablelog",
"ellanointegrations_services.uniqueid",
"ellano_providers.providername",
"ellano_providers.uniqueid as IntegrationUniqueId",
"ellanointegrations_servicesettings.servicesettingid",
"ellanointegrations_servicesettings.settingvalue",
"ellanointegrations_servicesettings.servicesettingid",
"ellanointegrations_settings.settingname",
"ellanointegrations_settings.uniqueid AS uniqueid",
"ellanointegrations_servicesettings.settingsubtypeid",
"ellanointegrations_builder_forms.formid",
"ellanointegrations_builder_forms.whereclause",
"ellano_dataapi.dataapiid",
"ellano_dataapi.dataapiname",
"ellano_dataapi.tablename",
"ellano_dataapi.uniqueid AS uniqueid",
"ellanointegrations_settingtypes.settingtypename",
"ellanointegrations_builder_reports.reportid",
"ellanointegrations_servicesettings.isinput",
"ellanointegrations_settings.indexno",
"ellanointegrations_settingtypes.encryptdecrypttypeid",
"ellanointegrations_settingsubtypes.settingsubtypename",
"ellanointegrations_settingtypes.settingtypeid" 
                                 };
            // The service type enum uses an inner join, so a service whose servicetypeid has no
            // enum row is dropped. The method type enum is a left join and may be null. The form
            // is reached through the delegate's publishedformid, not straight from formid.
            var select = new Select("info_ellanointegrations_services").Columns(columns)
                                                                    .Join("ellanointegrations_enums AS ENUMS", new Exp(Exp.FormatColumn("ENUMS", "key"),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("info_ellanointegrations_services", "servicetypeid")
                                                                                                                                 )
                                                                                ).LeftOuterJoin("ellanointegrations_enums AS ENUMS1", new Exp(Exp.FormatColumn("ENUMS1", "key"),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("info_ellanointegrations_services", "methodtypeid")
                                                                                                                                 )
                                                                                ).LeftOuterJoin("ellanointegrations_providers", new Exp(Exp.FormatColumn("ellanointegrations_providers", Service.Property.ProviderId.ToString()),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("info_ellanointegrations_services", Service.Property.IntegrationProviderId.ToString())
                                                                                                                                 )
                                                                                )
                                                                    .LeftOuterJoin("ellanodes_delegates", new Exp(Exp.FormatColumn("ellanodes_delegates", "delegateid"),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("info_ellanointegrations_services", "formid")
                                                                                                                                 )
                                                                        ).LeftOuterJoin("ellanointegrations_builder_forms", new Exp(Exp.FormatColumn("ellanointegrations_builder_forms", "formid"),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("ellanodes_delegates", "publishedformid")
                                                                                                                                 )
                                                                        ).LeftOuterJoin("ellanointegrations_builder_reports", new
                                                                                                    Exp(Exp.FormatColumn("ellanointegrations_builder_reports", "builderreportid"),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("info_ellanointegrations_services", "reportid")
                                                                                                                                 )
                                                                        ).LeftOuterJoin("ellano_dataapi", new Exp(Exp.FormatColumn("ellano_dataapi", "dataapiid"),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("info_ellanointegrations_services", "dataapiid"))                                                                 
                                                                        ).LeftOuterJoin("ellanointegrations_servicesettings", new Exp(Exp.FormatColumn("ellanointegrations_servicesettings", "serviceid"),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("info_ellanointegrations_services", "serviceid"))
                                                                        ).LeftOuterJoin("ellanointegrations_settings", new Exp(Exp.FormatColumn("ellanointegrations_settings", "settingid"),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("ellanointegrations_servicesettings", "settingid"))
                                                                        ).LeftOuterJoin("ellanointegrations_settingsubtypes", new Exp(Exp.FormatColumn("ellanointegrations_settingsubtypes", "settingsubtypeid"),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("ellanointegrations_servicesettings", "settingsubtypeid"))
                                                                        ).LeftOuterJoin("ellanointegrations_settingtypes", new Exp(Exp.FormatColumn("ellanointegrations_settingtypes", "settingtypeid"),
                                                                                                                                 Exp.Operator.Equal,
                                                                                                                                  Exp.FormatColumn("ellanointegrations_servicesettings", "settingtypeid")));

            return select;
        }
        public string __TableName
        {
            get
            {
                return "info_ellanointegrations_services";
            }

        }

        /// <summary>
        /// The default order is by serviceid, ascending.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var defaultSort = new SortList();

            defaultSort.Add(new Sort("serviceid", SortOrder.Asc));

            return defaultSort;
        }

        #endregion



    }
}
