using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// Row of the ellanocmn_followerparents table keyed by FollowerParentId, linking a user to a
    /// parent record. Not audited. Both ids carry Required, so validation rejects a missing value.
    /// </summary>
    [Audit(false)]
    public class FollowerParentEntity : BaseEntity, IEntity<Int64>
    {
        public Int64 __Id { get; set; }
        [Required]
        public Int64 ParentId { get; set; }
        [Required]
        public Int64 UserId { get; set; }
        /// <summary>
        /// The key column name differs from the property name __Id, so the mapping relies on this
        /// string.
        /// </summary>
        public string __PkColumn => "FollowerParentId";
        public string __TableName => "ellanocmn_followerparents";
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
