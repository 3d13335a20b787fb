/*
 * Registers the form for creating an app. It links the CreateApp form key and display name to the
 * app provider entity doc type and to the app builder client script and its global variable name.
 * Sections are delegated to _GetSections.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;


namespace Ellano.Platform.Apps.Providers.FormProviders
{
	public class CreateAppFormProvider : IForm
	{

		public string Assembly
		{
			get
			{
				// Assembly-qualified name; it must be updated if this class moves or is renamed.
				return "Ellano.Platform.Apps.Providers.FormProviders.CreateAppFormProvider,Ellano.Platform.Apps.Providers";
			}
		}

		public string FormName
		{
			get
			{
				return "Create App";
			}
		}

		public UniqueKey UniqueKey
		{
			get
			{
				return Forms.Resources.Forms.CreateApp;
			}
		}

		public string DocTypeUniqueKey
		{
			get
			{
				return "Platform.Apps.Entities.Apps.AppProviderEntity";
			}
		}

		public string DefaultJsUrl
		{
			get
			{
				// This path and FormJsVariableName belong together: one locates the script, the
				// other names the object expected from it.
				return "platform/apps/components/appbuilder.js";
			}
		}

		public string FormJsVariableName
		{
			get
			{
				return "Ellano.Platform.Apps.Components.AppBuilder";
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
