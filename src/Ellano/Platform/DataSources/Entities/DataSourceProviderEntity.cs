/*
 * Describes a data source provider as a row of ellanodatasources_datasourceproviders, keyed by
 * DataSourceProviderId: a name, a provider class and type kept as strings, and a UniqueId string
 * that the other entities here do not reference.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    internal class DataSourceProviderEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public string DataSourceProviderName { get; set; }
        public string ProviderClass { get; set; }
        public string ProviderType { get; set; }
        public string UniqueId { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_datasourceproviders"; }
        }

        public string __PkColumn
        {
            get { return "DataSourceProviderId"; }
        }

        #endregion
    }
}
