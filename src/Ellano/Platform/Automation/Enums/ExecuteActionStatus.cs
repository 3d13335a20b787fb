/*
 * Approval states of an executed action: Draft 1, Approved 2, Rejected 3.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum ExecuteActionStatus
    {
        Draft = 1,
        Approved = 2,
        Rejected = 3
    }
}
