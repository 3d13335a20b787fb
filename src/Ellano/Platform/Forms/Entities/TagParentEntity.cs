using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// Links a tag to a parent record, stored in EllanoCmn_TagParents keyed by TagParentId. Not
    /// audited. Both ids carry Required.
    /// </summary>
    [Audit(false)]
    public class TagParentEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        [Required]
        public long TagId { get; set; }
        [Required]
        public long ParentId { get; set; }
        #endregion
        #region Abstract Class Implementaion
        public string __PkColumn => "TagParentId";

        public string __TableName => "EllanoCmn_TagParents";

        #endregion
        
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
