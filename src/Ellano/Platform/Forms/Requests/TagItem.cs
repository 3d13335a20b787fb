/*
 * Request for a tag item, carrying tag, ref, installed-app and tag-group ids, a RefGuid, a
 * TagNames string and a nested TagItems list of the same type.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Requests
{
    public class TagItem : BaseRequest, IRequest
    {
        public TagItem() { }

        public long TagItemId { get; set; }

        public long TagId { get; set; }

        public List<TagItem> TagItems { get; set; }

        public long RefId { get; set; }

        public long InstalledAppId { get; set; }

        public string RefGuid { get; set; }

        public string TagNames { get; set; }
        
        public long TagGroupId { get; set; }

        /// <summary>
        /// Validation always succeeds, and no field is checked.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
