/*
 * Defines the unique key for the Calls post-action provider, built from the Calls key parameters
 * with the Post type.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Calls
{
    public static class Resources
    {
        /// <summary>
        /// The app part is the literal AppVersion rather than KeyParameters.App.
        /// </summary>
        public static UniqueKey CallsPostActionProvider = new UniqueKey(
          company: KeyParameters.Company,
          moduleType: KeyParameters.ModuleType,
          module: KeyParameters.Module,
          app: "AppVersion",
          type: UniqueType.Post,
           key: "CallsPostActionProvider");
    }
}
