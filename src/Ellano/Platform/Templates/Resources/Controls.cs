/*
 * Defines one static UniqueKey for the Template user control, built from the shared KeyParameters
 * and UniqueType.UserControl.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Templates.Resources
{
    public class Controls
    {
        public Controls()
        {
        }

        public static UniqueKey Template = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.UserControl, "Template");

    }
}
