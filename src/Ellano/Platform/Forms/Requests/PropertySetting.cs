/*
 * Stores one control property value for a form property, naming the control property both by id
 * and by name. FormProperty carries a list of these.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class PropertySetting : BaseRequest
	{
	    #region Table Properties
		
		public long PropertySettingId { get; set; }
  														
		public long FormPropertyId { get; set; }
  														
		public long ControlPropertyId { get; set; }
  														
		public string ControlPropertyName { get; set; }
  														
		public long ControlId { get; set; }
  														
		/// <summary>
		/// Held as text regardless of the control property's own type.
		/// </summary>
		public string ControlPropertyValue { get; set; }
		#endregion
    }
}
