/*
 * Auto or Manual initiation values; the default 0 matches neither.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum InitiationType
    {
        Auto = 1,
        Manual = 2,
    }
}
