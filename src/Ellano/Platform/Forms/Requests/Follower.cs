/*
 * Records a follow relationship between a user or a set of contacts and a referenced item within
 * an installed app. Flags mark entries that are system-generated and entries for managers.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class Follower: BaseRequest
	{
	    #region Table Properties
		
        public string FollowGuid {get; set;}
														
		public long FollowerId {get; set;}
														
		/// <summary>
		/// Packs several contact ids into one string, next to the single UserId.
		/// </summary>
		public string ContactIds {get; set;}
														
		public long UserId {get; set;}
														
		public string RefGuid {get; set;}
														
		public long InstalledAppId {get; set;}
														
		public bool IsSystemGenerated {get; set;}
														
		public long AppProviderId {get; set;}
														
		public bool IsManager {get; set;}
														
	    public long FollowId { get; set; }
	    public long RefId { get; set; }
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
