using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// Tag setup per form, stored in EllanoForms_TagSettings keyed by TagSettingId. Not audited.
    /// Tag type and category carry Required.
    /// </summary>
    [Audit(false)]
    public class TagSettingEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        [Required]
        public long TagTypeId { get; set; }
        [Required]
        public long TagCategoryId { get; set; }
        public long FormId { get; set; }
        public bool IsApplyFilter { get; set; }
        /// <summary>
        /// The app list is kept as one string; its format is set by the code that parses it.
        /// </summary>
        public string AppliedApps { get; set; }

        #endregion

        #region Assumed Methods
        public string __PkColumn => "TagSettingId";
        public string __TableName => "EllanoForms_TagSettings";
        #endregion


        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
