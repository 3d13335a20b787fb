using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// Applies one tag to one record, stored in EllanoCmn_TagItems keyed by TagItemId. Not
    /// audited. TagId and RefId carry Required.
    /// </summary>
    [Audit(false)]
    public class TagItemEntity:BaseEntity,IEntity<Int64>
    {
         #region Derived Properties
        public Int64 __Id { get; set; }
        [Required]
        public Int64 TagId { get; set; }
        [Required]
        public Int64 RefId { get; set; }

        public string RefGuid { get; set; }
        /// <summary>
        /// When IsAutoAssigned is set, this points to the tag item it was assigned from.
        /// </summary>
        public long AutoAssignedFromTagItemId { get; set; }
        public bool IsAutoAssigned { get; set; }
        public long InstalledAppId { get; set; }
        #endregion
        #region Abstract Class Implementaion
        public string __PkColumn => "TagItemId";

        public string __TableName => "EllanoCmn_TagItems";

        #endregion
        
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
