using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// Numbering series setting for a field, in EllanoForms_SeriesSettingProperties keyed by
    /// seriessettingpropertyid. Not audited. The class name has no Entity suffix, unlike the file
    /// name.
    /// </summary>
    [Audit(false)]
    public class SeriesSetting : BaseEntity, IEntity<Int64>
    {
        #region Drived Properties
        public Int64 __Id { get; set; }
        public Int64 FormPropertyId { get; set; }
        public Int64 DocPropertyId { get; set; }
        public String DocPropertyName { get; set; }
        public String FormPropertyName { get; set; }
        /// <summary>
        /// When true, the series number is entered by hand.
        /// </summary>
        public bool IsManualSeries { get; set; }
        public long RefFormPropertyId { get; set; }
        #endregion
        #region Method Implementation
        public string __PkColumn => "seriessettingpropertyid";
        public string __TableName => "EllanoForms_SeriesSettingProperties";
        #endregion

        public bool IsTransient()
        {
            return false;
        }
    }
}
