/*
 * Stage role access, View or Change; default 0 is unnamed.
 */
namespace Ellano.Platform.Apps.Enums;

public enum StageRoleType
{
    View = 1,
    Change = 2
}
