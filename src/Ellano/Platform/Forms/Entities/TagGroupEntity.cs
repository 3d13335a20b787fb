/*
 * Describes one tag group by name only, with the fixed table names and the identity flag set to
 * true.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// A tag group in EllanoCmn_TagGroups keyed by TagGroupId. Not audited. GroupName carries
    /// Required.
    /// </summary>
    [Audit(false)]
    public class TagGroupEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        /// <summary>
        /// Required rejects a null string and, by default, an empty or whitespace-only one.
        /// </summary>
        [Required]
        public string GroupName { get; set; }
        #endregion

        #region Abstract Class Implementaion
        [Required]
        public string __PkColumn => "TagGroupId";

        public string __TableName => "EllanoCmn_TagGroups";
        #endregion

        /// <summary>
        /// Overrides the base class flag to true, as TagCategoryEntity also does.
        /// </summary>
        public override bool __IsIdentity => true;

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
