/*
 * Tag settings request with numeric tag type, category and form ids, the category and form unique
 * ids, a filter flag, an AppliedApps string and an embedded provider-side TagCategory.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Requests
{
    public class TagSetting : BaseRequest
    {
        public long TagSettingId { get; set; }
        public long TagTypeId { get; set; }
        public long TagCategoryId { get; set; }
        public long FormId { get; set; }
        public bool IsApplyFilter { get; set; }
        public string AppliedApps { get; set; }

        public string TagCategoryUniqueId { get; set; }

        public string FormUniqueId { get; set; }

        public Ellano.Platform.Forms.Providers.TagCategory TagCategoryRequest { get; set; }

    }
}
