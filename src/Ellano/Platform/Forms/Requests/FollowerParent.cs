/*
 * Ties a user to a parent id with a status, and adds a Validate that checks nothing.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class FollowerParent: BaseRequest
	{
	    #region Table Properties
		
		public long FollowerParentId {get; set;}
														
		public long ParentId {get; set;}
														
		public long UserId {get; set;}
														
		public int statusid {get; set;}
														
		#endregion

        #region Operations

        /// <summary>
        /// Returns null and hides the base Validate for calls made through a FollowerParent
        /// reference.
        /// </summary>
        public new ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        #endregion
    }
}
