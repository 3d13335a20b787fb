/*
 * Names a tag group by id and name; Tag and GroupWiseTag refer to it through TagGroupId.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;

namespace Ellano.Platform.Forms.Requests
{
    public class TagGroup : BaseRequest
	{
        #region Properties
		public long TagGroupId { get; set; }

        public string GroupName { get; set; }
        #endregion
    }
}
