/*
 * Audit states numbered 1 to 9. InProgress and the upper-case names alias earlier members and
 * share their values.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum AuditStatus
    {
        Active = 1,
        Inprogress = 2, 
        Completed = 3,
        Waiting = 4,
        Failed = 5,

        InProgress = Inprogress,
        INPROGRESS = Inprogress,
        COMPLETED = Completed,
        FAILED = Failed,

        AUDITED = 6,
        Processed = 7,
        ErrorInProcess = 8,
        Voted = 9
    }
}
