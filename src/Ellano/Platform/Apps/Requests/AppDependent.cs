/*
 * Request model that ties an installed app to a dependent id, with an integer type code, a display
 * index and a title.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public class AppDependent : BaseRequest, IRequest
    {
        public long AppDependentId { get; set; }
        public long InstalledAppId { get; set; }
        public long DependentId { get; set; }
        public int DependentType { get; set; }
        public int AppIndex { get; set; }
        public string AppTitle { get; set; }
        /// <summary>
        /// Validate does no checking and returns null for any request.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
