/*
 * Registers the form for creating manipulation settings under its form key and display name. It
 * returns empty strings for the doc type, the client script URL and the script variable name.
 * Sections come from _GetSections.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;


namespace Ellano.Platform.Apps.Providers.FormProviders
{
	public class CreateManipulationSettingsFormProvider : IForm
	{

		public string Assembly
		{
			get
			{
				// Assembly-qualified type name; keep it in step with this class's namespace, name
				// and assembly.
				return "Ellano.Platform.Apps.Providers.FormProviders.CreateManipulationSettingsFormProvider,Ellano.Platform.Apps.Providers";
			}
		}

		public string FormName
		{
			get
			{
				return "Create Manipulation Settings";
			}
		}

		public UniqueKey UniqueKey
		{
			get
			{
				return Forms.Resources.Forms.CreateManipulationSettings;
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
