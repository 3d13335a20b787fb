/*
 * Links a user to one or more managers under a follow guid and an installed app. It also holds a
 * status id and flags for manager and system-generated rows.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class FollowerManager: BaseRequest
	{
	    #region Table Properties
		
		public long FollowerManagerId {get; set;}
														
		public long ManagerId {get; set;}
														
		/// <summary>
		/// Packs several manager ids into one string, beside the single ManagerId.
		/// </summary>
		public string ManagerIds {get; set;}
														
		public long UserId {get; set;}
														
		public bool IsSystemGenerated {get; set;}
														
		public bool IsManager {get; set;}
														
		public long InstalledAppId {get; set;}
														
		public string FollowGuid {get; set;}
														
		public int StatusId {get; set;}
														
		#endregion

        #region Operations

        /// <summary>
        /// Hides the inherited Validate, checks nothing and returns null.
        /// </summary>
        public new ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        #endregion
    }
}
