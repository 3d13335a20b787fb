namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Sync status recorded with a stage change audit.
/// </summary>
public enum AuditSyncStatus
{
    Disabled = 0,
    Enabled = 1
}
