/*
 * Registers the form for creating app configuration entries. It binds the form key and display
 * name to the app configuration entity doc type and to a client script, whose global object is
 * named by FormJsVariableName. Sections are delegated to the private _GetSections.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;


namespace Ellano.Platform.Apps.Providers.FormProviders
{
	public class CreateAppConfigurationsFormProvider : IForm
	{

		public string Assembly
		{
			get
			{
				// Type and assembly in this string must match where the class actually lives.
				return "Ellano.Platform.Apps.Providers.FormProviders.CreateAppConfigurationsFormProvider,Ellano.Platform.Apps.Providers";
			}
		}

		public string FormName
		{
			get
			{
				return "Create AppConfigurations";
			}
		}

		public UniqueKey UniqueKey
		{
			get
			{
				return Forms.Resources.Forms.CreateAppConfigurations;
			}
		}

		public string DocTypeUniqueKey
		{
			get
			{
				return "Platform.Apps.Entities.Apps.AppConfigurationEntity";
			}
		}

		public string DefaultJsUrl
		{
			get
			{
				// This script path begins with a slash, unlike the other create-form script paths
				// in this folder.
				return "/platform/apps/components/appconfigurations/appconfiguration.js";
			}
		}

		public string FormJsVariableName
		{
			get
			{
				return "Ellano.Platform.Apps.Components.AppConfigurations";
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
