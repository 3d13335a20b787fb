/*
 * Describes the service integrator data list. One SQL query joins each service integrator to its
 * user, its integrator, its service, the service's data API and the service's provider, and the
 * class lists the columns a consumer reads. The query also derives a combined integrator and
 * service name and stamps each row with the database's current time. The class holds no state, and
 * every property is expression-bodied, so each read yields a new value.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;
using System.Collections.Generic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Integrations.Resources;

namespace Ellano.Platform.Integrations.Providers.DataListProviders
{
    /// <summary>
    /// Inner JOINs on integrators, services and providers drop any service integrator whose
    /// integratorid or serviceid has no match, or whose service has no provider. The users and data
    /// API joins are LEFT JOINs, so a missing match there only leaves ellanoid or executiontypeid
    /// null.
    /// </summary>
    public class ServiceIntegratorDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Integrations.Providers.DataListProviders.ServiceIntegratorDataListProvider, Ellano.Platform.Integrations");
        public string DataListName => "Service Integrator";
        /// <summary>
        /// serviceintegratorname joins integratorname, an underscore and servicecode, so integrator
        /// "Sync" with service code "INV" gives "Sync_INV". If either part is NULL, standard SQL
        /// concatenation makes the whole value NULL. currentdate repeats the database's now() on
        /// every row. The data API table is aliased d, and executiontypeid is read through that
        /// alias.
        /// </summary>
        public string QueryString => @"SELECT ellanointegrations_serviceintegrators.serviceintegratorid,ellanointegrations_serviceintegrators.integratorid,ellanointegrations_serviceintegrators.statusid,ellanointegrations_serviceintegrators.serviceid,ellanointegrations_serviceintegrators.userid,ellanointegrations_serviceintegrators.sourceid,ellanointegrations_serviceintegrators.timeinterval,ellanointegrations_serviceintegrators.lastupdateddate,ellanointegrations_serviceintegrators.versionguid,ellanointegrations_serviceintegrators.createddate,ellanointegrations_serviceintegrators.createdby,ellanointegrations_serviceintegrators.lastupdatedby,ellanointegrations_serviceintegrators.ipaddress,ellanointegrations_services.servicename,ellanointegrations_services.uniqueid,ellanointegrations_integrators.authtoken,ellanointegrations_services.servicetypeid,ellanocmn_users.ellanoid,ellanointegrations_providers.integratortype,ellanointegrations_services.servicecode,ellanointegrations_services.dataapiid,d.executiontypeid,ellanointegrations_services.providerid,ellanointegrations_providers.providername,(ellanointegrations_integrators.integratorname || '_') || ellanointegrations_services.servicecode AS serviceintegratorname,ellanointegrations_integrators.integratorname,ellanointegrations_serviceintegrators.tenantid,ellanointegrations_services.url,ellanointegrations_serviceintegrators.isupdate,(select now()) as currentdate FROM ellanointegrations_serviceintegrators LEFT JOIN ellanocmn_users ON ellanointegrations_serviceintegrators.userid = ellanocmn_users.userid JOIN ellanointegrations_integrators ON ellanointegrations_serviceintegrators.integratorid = ellanointegrations_integrators.integratorid JOIN ellanointegrations_services ON ellanointegrations_serviceintegrators.serviceid = ellanointegrations_services.serviceid LEFT JOIN ellanodatasources_dataapis d ON ellanointegrations_services.dataapiid = d.dataapiid JOIN ellanointegrations_providers ON ellanointegrations_providers.providerid = ellanointegrations_services.providerid";
        public QueryType QueryType => QueryType.Query;
        public UniqueKey UniqueKey => DataLists.ServiceIntegrator;
    
        public DataListType DataListType => DataListType.Platform;
        /// <summary>
        /// Empty string, so no search column is named for this list.
        /// </summary>
        public string SearchColumns => "";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "CreatedDate";
        public string Parameters => null;
        public bool IsStoredProcedure => false;

        /// <summary>
        /// Built anew on every read. The serviceintegratorname entry repeats the concatenation from
        /// QueryString inside an extra pair of parentheses, so a change to how the name is built
        /// has to be made in both places. The createddate entry sets no AliasName, unlike the other
        /// entries.
        /// </summary>
        public List<DataListColumn> DataListColumns => new List<DataListColumn>()
        {
            new DataListColumn{ ColumnName = "ellanointegrations_providers.providername", AliasName="providername", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellanointegrations_services.servicename", AliasName="servicename", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellanointegrations_serviceintegrators.lastupdateddate", AliasName="lastupdateddate", DataTypeId=7},
            new DataListColumn{ ColumnName = "ellanointegrations_services.url", AliasName="url", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellanointegrations_serviceintegrators.serviceid", AliasName="serviceid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanointegrations_serviceintegrators.serviceintegratorid", AliasName="serviceintegratorid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanointegrations_serviceintegrators.integratorid", AliasName="integratorid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanointegrations_services.providerid", AliasName="providerid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanointegrations_serviceintegrators.statusid", AliasName="statusid", DataTypeId=3},
            new DataListColumn{ ColumnName = "ellanointegrations_serviceintegrators.tenantid", AliasName="tenantid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanointegrations_providers.integratortype", AliasName="integratortype", DataTypeId=3},
            new DataListColumn{ ColumnName = "ellanointegrations_serviceintegrators.createddate", DataTypeId=7},
            new DataListColumn{ ColumnName = "((ellanointegrations_integrators.integratorname || '_') || ellanointegrations_services.servicecode)", AliasName="serviceintegratorname", DataTypeId=1},
        };
    }
}
