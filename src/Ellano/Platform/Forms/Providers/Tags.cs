/*
 * Defines plain data shapes for tags. Tag holds one tag's name, parent, category reference,
 * display and type settings and flags. TagCategory groups a list of Tag objects under a category
 * name and unique key. TagGroup holds only a name, and TagSetting ties a tag type and a category
 * to a form by unique id.
 */
using System.Collections.Generic;
using Ellano.Data.Enums;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Forms.Providers
{
    public class Tag
    {
        public string TagName { get; set; }
        public string ParentTagName { get; set; }
        public string TagCategoryUniqueId { get; set; }
        public bool IsSystemGenerated { get; set; }
        public string ColorCode { get; set; }
        public string TagGroupName { get; set; }
        public bool IsRequired { get; set; }
        public bool IsMultiple { get; set; }
        public string AppliedFor { get; set; }
        public bool IsGlobal { get; set; }
        public string RefGuid { get; set; }
        public string TagImage { get; set; }
        public int TagShowTypeId { get; set; }
        public string TagShowTypes { get; set; }
        public int TagTypeId { get; set; }
        public string AutoTags { get; set; }
        public string DocPropertyUniqueId { get; set; }
        /// <summary>
        /// A long here, although the other unique ids in these classes are strings.
        /// </summary>
        public long ParentRootUniqueId { get; set; }  
        public bool IsHide { get; set; }
    }

    public class TagCategory
    {
        public string CategoryName { get; set; }
        public string UniqueKey { get; set; }
        public bool DisableGroups { get; set; }
        public List<Tag> TagRequest { get; set; }
    }

    public class TagGroup
    {
        public string GroupName { get; set; }
    }
    public class TagSetting
    {
        /// <summary>
        /// A long here but an int on Tag, so assigning TagSetting.TagTypeId to Tag.TagTypeId needs
        /// an explicit cast.
        /// </summary>
        public long TagTypeId { get; set; }
        public string TagCategoryUniqueId { get; set; }
        public string FormUniqueId { get; set; }
    }
}
