/*
 * Data for one rule action: subject and body text, an integration service name, and parent and
 * result action links with the parent result. It also holds stage names and ids, user and
 * secondary user strings, a condition, and recipients. Finally it carries an execution status from
 * Automation.Enums and a set of numbered string fields.
 */
using Ellano.Platform.Automation.Enums;

namespace Ellano.Platform.Automation.Providers
{
    public class RuleAction
    {
        public string RuleActionName { get; set; }
        public string ActionUniqueId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string IntegrationServiceName { get; set; }
        public string ParentActionName { get; set; }
        public string ResultActionName { get; set; }
        public string ParentActionResult { get; set; }
        public string Users { get; set; }
        public string ActionCondition { get; set; }
        public string ApprovedStageName { get; set; }
        public string StageUniqueId { get; set; }
        /// <summary>
        /// This holds the Providers.ActionRecipient from this namespace, which keeps user and role
        /// recipients as plain strings.
        /// </summary>
        public ActionRecipient ActionRecipients { get; set; }
        public ExecuteActionStatus ExecuteActionStatus { get; set; }
        /// <summary>
        /// These are marked nullable as optional. The other strings are non-nullable in annotation
        /// only, and nothing here checks them.
        /// </summary>
        public string? RuleActionEvent { get; set; }
        public string? String4 { get; set; }
        public string? String6 { get; set; }
        public string? Bstring12 { get; set; }
        public string? Bstring13 { get; set; }
        public string? Bstring8 { get; set; }
        public string? Bstring9 { get; set; }
        public string? Bstring10 { get; set; }
        public string? Bstring11 { get; set; }

        public bool IsParent { get; set; }
        public bool String7 { get; set; }
        public string String2 { get; set; }
        public string String3 { get; set; }
        public string SecondaryUsers { get; set; }
        public string FromStageName { get; set; }
        public string ToStageName { get; set; }
        public string FromAndToStageUniqueid { get; set; }
        public string NotificationGroupName { get; set; }
        public string ExternalReportUniqueId { get; set; }
        public string String5 { get; set; }
    }
}
