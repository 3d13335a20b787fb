/*
 * Holds one option value of a named provider setting in ellanodatasources_sourcesettingoption,
 * keyed by SourceSettingOptionId. Unlike DataSourceSettingEntity, its Value is a string rather
 * than a long.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    internal class SourceSettingOptionsEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public long DataSourceProviderId { get; set; }
        public string SettingName { get; set; }
        public string UniqueId { get; set; }
        public string Value { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_sourcesettingoption"; }
        }

        public string __PkColumn
        {
            get { return "SourceSettingOptionId"; }
        }

        #endregion
    }
}
