namespace Ellano.Platform.Automation.Enums
{
    /// <summary>
    /// Tells which kind of import a log entry belongs to.
    /// </summary>
    public enum ImportLogType
    {
        NotificationRules = 1,
        EventTemplates =2,

        // An import step that failed (016 RuleManager).
        Error = 3,

        // The rule import's name for its logs (016 RuleManager.Portability.Async).
        Rules = NotificationRules,

        // A rule provider import step that found a name missing here (016 RuleManager.10).
        Warning = 4
    }
}
