using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// Assigns a record to a tag group, stored in EllanoCmn_GroupWiseTags keyed by GroupWiseTagId.
    /// Serializable and not audited.
    /// </summary>
    [Audit(false)]
    [Serializable]
    public class GroupWiseTagEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        [Required]
        public Int64 RefId { get; set; }
        [Required]
        public Int64 TagGroupId { get; set; }
        public Int64 InstalledAppId { get; set; }
        #endregion

        #region Abstract Class Implementaion
        public string __TableName => "EllanoCmn_GroupWiseTags";

        public string __PkColumn => "GroupWiseTagId";



        #endregion

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// The key is an identity column, so the database assigns __Id on insert.
        /// </summary>
        public override bool __IsIdentity => true;

    }
}
