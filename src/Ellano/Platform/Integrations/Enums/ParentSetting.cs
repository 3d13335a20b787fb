/*
 * Headers, Parameters or Both, numbered 1 to 3; the default 0 matches none.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum ParentSetting
    {
        Headers = 1,
        Parameters = 2,
        Both = 3,
    }
}
