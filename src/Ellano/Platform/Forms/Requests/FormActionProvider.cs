/*
 * Links an action provider to a form, with the provider's type, its position among the form's
 * providers and whether it is active. Form.ActionProviders holds a list of these.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class FormActionProvider : BaseRequest
    {
        #region System
        public long ActionProviderId { get; set; }
        public long FormActionProviderId { get; set; }
        public long FormId { get; set; }
        public int ActionProviderType { get; set; }
        public int ActionProviderIndex { get; set; }
        public bool IsActive { get; set; }
		#endregion
	}
}
