
/*
 * Error log progress states numbered 1 to 3; zero names none.
 */
namespace Ellano.Platform.Tenants.Enums;

public enum ErrorLogStatus
{
    Create = 1,
    Inprocess = 2,
    Complete = 3
}
