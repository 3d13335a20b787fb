/*
 * Registers the form for creating app sync settings under its form key and display name. It
 * returns empty strings for the doc type, the script URL and the script variable name. Sections
 * come from _GetSections.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;


namespace Ellano.Platform.Apps.Providers.FormProviders
{
	public class CreateAppSyncSettingsFormProvider : IForm
	{

		public string Assembly
		{
			get
			{
				// Assembly-qualified type name; it must follow this class if the class is renamed
				// or moved.
				return "Ellano.Platform.Apps.Providers.FormProviders.CreateAppSyncSettingsFormProvider,Ellano.Platform.Apps.Providers";
			}
		}

		public string FormName
		{
			get
			{
				return "Create App Sync Settings";
			}
		}

		public UniqueKey UniqueKey
		{
			get
			{
				return Forms.Resources.Forms.CreateAppSyncSettings;
			}
		}

		public string DocTypeUniqueKey
		{
			get
			{
				// An empty doc type key means this form names no entity type.
				return "";
			}
		}

		public string DefaultJsUrl
		{
			get
			{
				return "";
			}
		}

		public string FormJsVariableName
		{
			get
			{
				return "";
			}
		}

		public List<Section> Sections
		{
			get
			{
				return _GetSections();
			}
		}

		private List<Section> _GetSections()
		{
			return null;
		}
	}
}
