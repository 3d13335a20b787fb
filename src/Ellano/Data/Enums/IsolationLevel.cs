/*
 * The levels start at 1, so default(IsolationLevel), which is 0, matches no member.
 */
namespace Ellano.Data.Enums
{
    public enum IsolationLevel
    {
        Unspecified = 1,
        Chaos = 2,
        ReadUncommitted = 3,
        ReadCommitted = 4,
        RepeatableRead = 5,
        Serializable = 6,
        Snapshot = 7,
    }
}
