using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Integrations.Infos
{
    [Serializable]
    public partial class ServiceIntegrator : BaseInfo, IInfo
    {
        public long ServiceIntegratorId { get; set; }

        public long ServiceId { get; set; }

        public long IntegratorId { get; set; }

        public long SourceId { get; set; }

        public long ContactId { get; set; }

        public DateTime LastUpdatedDate { get; set; }

        public int TimeInterval { get; set; }

        public string ServiceProviderName { get; set; }

        public string IntegratorName { get; set; }

        public int ServiceTypeId { get; set; }

        public bool IsUpdate { get; set; }

        public bool IsTodate { get; set; }

        #region IInfo implementation

        /// <summary>
        /// lastsyncdate and todate are returned as whole epoch seconds; for example, a time 90
        /// seconds after the epoch gives 90. insertion_point is the value of the assignment's
        /// setting whose columnname is insertion_point.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            string[] columns = {"serint.servicecode","serint.responseserviceid","serint.serviceintegratorid","settingsubtypes.settingsubtypename",
                                        "settings.settingname", "setting.settingvalue", "serint.dataapiid", "serint.formid", formallias + ".formname","integrators.authtoken",
                                        "reportallias.reportid", "reportallias.reportname","servicetypes.servicetypename","dataapi.tablename", "dataapi.uniqueid as dataapiuniqueid",
                                        "formallias.formid as filterformid","formallias.formname as filterformname", "reportallias.reportid as filterreportid","reportallias.reportname as filterreportname",
                                        "dataapi.dataapiname", "serint.serviceid", "serint.integratorid", serviceAlias + ".servicename", integratorAlias + ".integratorname", "serint.displaytext",
                                        @"date_part('epoch'::text, serint.lastupdateddate::timestamp with time zone)::bigint AS lastsyncdate",
                                        @"date_part('epoch'::text, serint.todate::timestamp with time zone)::bigint AS todate",
                                        "serint.timeinterval",
                                        "serint.sourceid",
                                        "serint.contactid",
                                        "serint.istodate",
                                        "serint.settingvalue as populate as populate",
                                        "serint.settingvalue as populatevalue","serint.departmentid as departmentid",
                                        "serint.formmodelref","serint.isredirect","serint.redirecturi","serint.redirectparams",
                                        "serint.fromcolumn","serint.tocolumn","serint.days","setting.serviceintegratorsettingid",
                                        @"(SELECT  
                            SETTINGS1.SettingValue AS SettingValue
                            FROM ellanointegrations_serviceintegratorsettings AS SETTINGS1
                            JOIN ellanointegrations_settings AS SETTING1 ON SETTING1.settingid = SETTINGS1.settingid
                            WHERE SETTINGS1.serviceintegratorid = serint.serviceintegratorid
                            AND (Binary) SETTING1.columnname = 'insertion_point') as insertion_point"}; 
            // The builder form uses an inner join, so an assignment with no matching form is not
            // returned. The left join to assignment settings returns one row per setting.
            var select = new Select("ellanointegrations_serviceintegrators serint")
                        .Columns(columns)
                        .Join("ellanointegrations_builder_forms forms", Exp.EqColumns(formallias + ".formid", "serint.formid"))
                        .LeftOuterJoin("ellanointegrations_builder_formelements elements", Exp.EqColumns("populate", "elements.elementid"))
                        .LeftOuterJoin("ellanointegrations_builder_forms populateformalias", Exp.EqColumns("populateformalias.formid", "elements.formid"))
                        .LeftOuterJoin("ellanointegrations_services services", Exp.EqColumns(serviceAlias + ".serviceid", "serint.serviceid"))
                        .LeftOuterJoin("ellanointegrations_serviceintegratorsettings setting", Exp.EqColumns("setting.serviceintegratorid", "serint.serviceintegratorid"))
                        .LeftOuterJoin("ellanointegrations_dataapi dataapi", Exp.EqColumns("serint.dataapiid", "dataapi.dataapiid"))
                        .LeftOuterJoin("ellanointegrations_settings settings", Exp.EqColumns("setting.settingid", "settings.settingid"))
                        .LeftOuterJoin("ellanointegrations_settingsubtypes as settingsubtypes", Exp.EqColumns("setting.settingsubtypeid", "settingsubtypes.settingsubtypeid"))
                        .LeftOuterJoin("ellanointegrations_builder_reports reportallias", Exp.EqColumns("reportallias.builderreportid", "serint.reportid"))
                        .LeftOuterJoin("ellanointegrations_integrators integrators", Exp.EqColumns("integrators.integratorid", "serint.integratorid"))
                        .LeftOuterJoin("ellanointegrations_integrators AS " + integratorAlias, Exp.EqColumns(integratorAlias + ".integratorid", "serint.integratorid"))
                        .LeftOuterJoin("ellanointegrations_builder_forms AS " + formallias, Exp.EqColumns(formallias + ".formid", "serint.formid"))
                        .LeftOuterJoin("ellanointegrations_builder_forms AS " + populateFormAlias,Exp.EqColumns(populateFormAlias + ".formid", "serint.populateformid"))
                        .LeftOuterJoin("ellanointegrations_servicetypes servicetypes", Exp.EqColumns("servicetypes.servicetypeid", "serint.servicetypeid"));
            return select;
        }
        public string __TableName
        {
            get
            {
                return "info_ellanointegrations_serviceintegrators";
            }

        }

        /// <summary>
        /// The default order is by serviceintegratorid, ascending.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var defaultSort = new SortList();

            defaultSort.Add(new Sort("serviceintegratorid", SortOrder.Asc));

            return defaultSort;
        }

        #endregion



    }
}
