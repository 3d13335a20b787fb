/*
 * Assigns a role to a form within an app configuration. It carries a default save setting, script
 * text, a reference unique id and a status.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class FormRole : BaseRequest
    {
        #region Table Properties

		public long FormRoleId { get; set; }

        public long FormId { get; set; }

        public long RoleId { get; set; }

        public long AppConfigurationId { get; set; }

		public bool IsDuplicateForm { get; set; }

		public int DefaultSaveSetting { get; set; }
		public string JsText { get; set; }

		public string RefUniqueId { get; set; }

		public int StatusId {get;set;}
		
		#endregion

	}
}
