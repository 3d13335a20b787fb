/*
 * Describes a tag category with an optional parent category, a unique key, an assigned table and a
 * switch that disables groups. Tag refers to categories through TagCategoryId.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;

namespace Ellano.Platform.Forms.Requests
{
    public class TagCategory : BaseRequest
    {
        #region Table Properties
        public long TagCategoryId { get; set; }

        public long ParentTagCategoryId { get; set; }

        public string CategoryName { get; set; }

        public string ParentCategoryName { get; set; }

        public string UniqueKey { get; set; }

        public bool DisableGroups { get; set; }

        public string AssignedTable { get; set; }
        #endregion
    }
}
