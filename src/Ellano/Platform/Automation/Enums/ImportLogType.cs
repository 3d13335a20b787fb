/*
 * Import log categories; Rules aliases NotificationRules, and Warning is 4.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum ImportLogType
    {
        NotificationRules = 1,
        EventTemplates =2,

        Error = 3,

        Rules = NotificationRules,

        Warning = 4
    }
}
