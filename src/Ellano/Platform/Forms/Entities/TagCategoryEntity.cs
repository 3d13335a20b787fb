/*
 * Describes one tag category by a name, a flag and a unique key. It has no behaviour beyond the
 * fixed table names and the identity flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// A tag category in EllanoCmn_TagCategories keyed by TagCategoryId. Not audited. CategoryName
    /// and DisableGroups carry Required.
    /// </summary>
    [Audit(false)]
    public class TagCategoryEntity : BaseEntity, IEntity<Int64>
    {

        #region Derived Properties
        public Int64 __Id { get; set; }
        /// <summary>
        /// Required rejects a null string and, by default, an empty or whitespace-only one.
        /// </summary>
        [Required]
        public string CategoryName { get; set; }
        [Required]
        public bool DisableGroups { get; set; }
        public string UniqueKey { get; set; }

        #endregion

        #region Abstract Class Implementaion
        public string __PkColumn => "TagCategoryId";

        public string __TableName => "EllanoCmn_TagCategories";

        #endregion

        /// <summary>
        /// Overrides the base class flag to true; TagGroupEntity does the same, and TagEntity does
        /// not.
        /// </summary>
        public override bool __IsIdentity => true;

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
