/*
 * Describes one tag with its category, group, parent links, display settings and flags. It is a
 * plain property bag with no behaviour, moved by the data layer through the IEntity<Int64>
 * members. Unlike TagCategoryEntity and TagGroupEntity, it does not override __IsIdentity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// A tag definition in EllanoCmn_Tags keyed by TagId. Not audited. The name, category and
    /// group carry Required.
    /// </summary>
    [Audit(false)]
    public class TagEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        /// <summary>
        /// Required rejects a null string and, by default, an empty or whitespace-only one.
        /// </summary>
        [Required]
        public string TagName { get; set; }
        [Required]
        public Int64 TagCategoryId { get; set; }
        [Required]
        public Int64 TagGroupId { get; set; }

        public string DisplayText { get; set; }
        public bool IsSystemGenerated { get; set; }
        public string ColorCode { get; set; }
        /// <summary>
        /// ParentId, ParentTagCategoryId and ParentRootId are long, the same type as Int64, so they
        /// hold ids of the same width as __Id.
        /// </summary>
        public long ParentId { get; set; }
        public bool IsRequired { get; set; }
        public bool IsMultiple { get; set; }
        public bool IsGlobal { get; set; }
        public long ParentTagCategoryId { get; set; }
        public string RefGuid { get; set; }
        public string AppliedFor { get; set; }
        public string TagImage { get; set; }
        public int TagShowTypeId { get; set; }
        public int TagTypeId { get; set; }
        public string AutoTags { get; set; }
        public long ParentRootId { get; set; }
        /// <summary>
        /// A string despite its Id name, unlike the numeric ids around it.
        /// </summary>
        public String AssignedColumnId { get; set; }
        public long DocPropertyId { get; set; }

        public bool HasChild { get; set; }
        public long InstalledAppId { get; set; }
        public string Description { get; set; }
        public bool FreezeTag { get; set; }
        public bool IsHide { get; set; }
        #endregion

        #region Abstract Class Implementaion
        public string __PkColumn => "TagId";

        public string __TableName => "EllanoCmn_Tags";

        #endregion

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
