/*
 * Holds a data source as a row of ellanodatasources_datasources, keyed by DataSourceId: its name,
 * the provider it uses through DataSourceProviderId, a password, user and device ids, and a
 * UniqueId string. Like the method provider and URL option entities, it carries Audit(false).
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    [Audit(false)]
    internal class DataSourceEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public string DataSourceName { get; set; }
        public long DataSourceProviderId { get; set; }
        public string Password { get; set; }
        public string UniqueId { get; set; }
        public string UserDeviceId { get; set; }
        public string UserId { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_datasources"; }
        }

        public string __PkColumn
        {
            get { return "DataSourceId"; }
        }

        #endregion
    }
}
