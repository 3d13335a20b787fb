/*
 * Registers the form for creating an app permission. It binds its form key and display name to the
 * app permission entity doc type and to the permission client script, named by path and by global
 * variable. Sections come from _GetSections.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;


namespace Ellano.Platform.Apps.Providers.FormProviders
{
	public class CreateAppPermissionFormProvider : IForm
	{

		public string Assembly
		{
			get
			{
				// Type name first, assembly after the comma; both must match this class's real
				// location.
				return "Ellano.Platform.Apps.Providers.FormProviders.CreateAppPermissionFormProvider,Ellano.Platform.Apps.Providers";
			}
		}

		public string FormName
		{
			get
			{
				return "Create AppPermission";
			}
		}

		public UniqueKey UniqueKey
		{
			get
			{
				return Forms.Resources.Forms.CreateAppPermission;
			}
		}

		public string DocTypeUniqueKey
		{
			get
			{
				return "Platform.Apps.Entities.Apps.AppPermissionEntity";
			}
		}

		public string DefaultJsUrl
		{
			get
			{
				// The script path and the variable name below are read as a pair, so changing one
				// without the other breaks the link between them.
				return "platform/apps/components/apppermissions/apppermission.js";
			}
		}

		public string FormJsVariableName
		{
			get
			{
				return "Ellano.Platform.Apps.Components.AppPermission";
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
