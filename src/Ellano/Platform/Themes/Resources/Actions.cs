/*
 * Defines two action keys, UserTheme and Navigation, each a UniqueKey built from the Themes
 * KeyParameters with UniqueType.Action and its own name.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Themes.Resources
{
	public static class Actions
	{
		public static UniqueKey UserTheme = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Action, "UserTheme");
       
        public static UniqueKey Navigation = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Action, "Navigation");

    }
}
