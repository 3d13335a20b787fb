/*
 * Active or InActive status, numbered 1 and 2; the default 0 matches neither.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum SourceStatus
    {
        Active = 1,
        InActive = 2
    }
}
