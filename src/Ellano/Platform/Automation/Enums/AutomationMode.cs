/*
 * Two modes with localizable display keys; Normal aliases NormalMode, sharing value 1.
 */
using Ellano.Data.Interfaces.Providers;

namespace Ellano.Platform.Automation.Enums
{
    public enum AutomationMode
    {
        [LocalizableString("NormalMode")]
        NormalMode = 1,
        [LocalizableString("AdvancedMode")]
        AdvancedMode = 2,

        Normal = NormalMode
    }
}
