/*
 * Ties an event type, and optionally an updated column name, to the rule action it triggers, named
 * by RuleActionName.
 */
namespace Ellano.Platform.Automation.Providers;

public class RuleEvent
{
    public string EventType { get; set; }
    public string? UpdatedColumnName { get; set; }
    public string RuleActionName { get; set; }
}
