/*
 * Stores one named setting of a data source provider in ellanodatasources_settings, keyed by
 * SettingId.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    internal class DataSourceSettingEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public long DataSourceProviderId { get; set; }
        public string SettingName { get; set; }
        /// <summary>
        /// The value is a long, so a setting here holds only whole numbers.
        /// </summary>
        public long SettingValue { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_settings"; }
        }

        public string __PkColumn
        {
            get { return "SettingId"; }
        }

        #endregion
    }
}
