/*
 * Describes an integration provider for reading. The scalar properties carry the provider row
 * together with its source name and its installed app's title and unique id. ProviderSettings and
 * Service are lists that no column in GetQuery fills. GetQuery selects from
 * ellanointegrations_providers with two left joins, __TableName gives the info view name, and
 * GetDefaultSort orders rows by ProviderId ascending.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Infos
{
    /// <summary>
    /// Read model of a provider, with its source name and installed app.
    /// </summary>
    [Serializable]
    public class Provider : BaseInfo, IInfo
    {
        public long ProviderId { get; set; }
        public long IntegratorType { get; set; }
        public string ProviderName { get; set; }
        public string UniqueId { get; set; }

        public long InstalledProviderId { get; set; }
        /// <summary>
        /// Filled from providers.refsourceid. GetQuery matches this against ellano_sources.sourceid
        /// to get SourceName.
        /// </summary>
        public long RefSourceId { get; set; }
        public long InstalledAppId { get; set; }
        /// <summary>
        /// Comes from ellano_installedapps.apptitle under the alias installedapp. It is null when
        /// InstalledAppId matches no installed app row.
        /// </summary>
        public string InstalledApp { get; set; }
        /// <summary>
        /// Null when RefSourceId matches no row in ellano_sources.
        /// </summary>
        public string SourceName { get; set; }

        public List<ProviderSetting> ProviderSettings { get; set; }

        public List<Service> Service { get; set; }

        /// <summary>
        /// Read straight from providers.enablessl. ToApiService in Service does not use it and
        /// always sets IsSslRequired to true.
        /// </summary>
        public bool EnableSSL { get; set; }

        /// <summary>
        /// The installed app's own uniqueid, aliased appuniqueid. It is separate from UniqueId,
        /// which belongs to the provider.
        /// </summary>
        public string AppUniqueId { get; set; }

        #region IInfo implementation
            public enum Property
            {
                ProviderId, ProviderName,UniqueId,IntegratorType,StatusId,InstalledAppId 
            }

        /// <summary>
        /// The CASE columns turn codes into names: integratortype 1, 2 and 3 become Online, Offline
        /// and FTP, and statusid 1 and 2 become Installed and Uninstalled. Any other code gives
        /// NULL. The id and name aliases repeat providerid and providername under generic names.
        /// </summary>
        public override Select GetQuery()
        {
            // Provider columns are qualified with the table name because ellano_installedapps also
            // has uniqueid and installedappid. The app's uniqueid is renamed appuniqueid so it
            // cannot overwrite the provider's uniqueid when rows are mapped to properties.
            string[] columns = { "ellanointegrations_providers.providerid",
							"ellanointegrations_providers.providername",
                            "ellanointegrations_providers.uniqueid",
							"ellanointegrations_providers.integratortype",
							"ellanointegrations_providers.tenantid",
							"ellanointegrations_providers.versionguid",
							"ellanointegrations_providers.statusid",
							"ellanointegrations_providers.createddate",
							"ellanointegrations_providers.createdby",
							"ellanointegrations_providers.lastupdateddate",
							"ellanointegrations_providers.lastupdatedby",
							"ellanointegrations_providers.latid",
							"ellanointegrations_providers.lngid",
							"ellanointegrations_providers.sourceid",
							"ellanointegrations_providers.ownerid",
							"ellanointegrations_providers.remoteid",
							"ellanointegrations_providers.ipaddress",
							"ellanointegrations_providers.deviceid",
							"ellanointegrations_providers.refsourceid",
							"ellanointegrations_providers.installedappid",
							"s.sourcename",
                            @"CASE WHEN ellanointegrations_providers.integratortype = 1 THEN 'Online'::text
                                WHEN ellanointegrations_providers.integratortype = 2 THEN 'Offline'::text
                             WHEN ellanointegrations_providers.integratortype = 3 THEN 'FTP'::text ELSE NULL::text END 
                             AS integratortypename",
                              @"ellanointegrations_providers.providerid AS id",
                              @"ellanointegrations_providers.providername AS name",
							 @"CASE WHEN ellanointegrations_providers.statusid = 1 THEN 'Installed'::text
                                WHEN ellanointegrations_providers.statusid = 2 THEN 'Uninstalled'::text ELSE NULL::text END AS statusname",
                             "ellanointegrations_providers.enablessl","ellano_installedapps.apptitle as installedapp","ellano_installedapps.uniqueid as appuniqueid"
							};

            // Both joins are left outer joins, so a provider with no source or installed app is
            // still listed, with those columns null.
            var select = new Select("ellanointegrations_providers").Columns(columns)
                                                                       .LeftOuterJoin("ellano_sources s", Exp.EqColumns("ellanointegrations_providers.refsourceid", "s.sourceid"))
                                                                       .LeftOuterJoin("ellano_installedapps", Exp.EqColumns("ellano_installedapps.installedappid", "ellanointegrations_providers.installedappid"));
            // No WHERE clause or ordering is added here, so any filtering and sorting are left to
            // the caller.
            return select;
        }
        public string __TableName
        {
            get
            {
                // This view name differs from ellanointegrations_providers, the base table that
                // GetQuery reads.
                return "info_ellanointegrations_providers";
            }
        }

        public SortList GetDefaultSort()
        {
            var defaultSort = new SortList();

            // The sort names the property ProviderId, while the query selects the lower-case
            // column providerid.
            defaultSort.Add(new Sort("ProviderId", SortOrder.Asc));

            return defaultSort;
        }

        #endregion



    }
}
