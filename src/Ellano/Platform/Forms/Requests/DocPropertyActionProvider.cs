/*
 * Carries the ids that attach an action provider to a document property, along with the stage, the
 * installed app, the action type and the provider's position among other actions.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class DocPropertyActionProvider : BaseRequest, IRequest
    {
        #region System
        public long StageId { get; set; }
        public long InstalledAppId { get; set; }
        public long DocPropertyId { get; set; }
        public long ActionProviderId { get; set; }
        public long DocPropertyActionProviderId { get; set; }
        public int ActionType { get; set; }
        public int ActionIndex { get; set; }
        #endregion

        #region Operations
        /// <summary>
        /// Performs no checks and returns null, not a response object.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        #endregion
    }
}
