/*
 * Running, Failed and Passed reuse the values 2, 3 and 4 of Process, Aborted and Complete, so each
 * pair compares equal.
 */
namespace Ellano.Platform.Portability.Enums
{
    public enum ImportStatus
    {
        Draft = 1,
        Process = 2,
        Aborted = 3,
        Complete = 4,

        Running = Process,
        Failed = Aborted,
        Passed = Complete
    }

}
