/*
 * Groups a named rule's events with its actions. Rule holds a list of these in EventGroups.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Automation.Providers;

public class EventGroup
{
    public string RuleName { get; set; }
    public List<RuleEvent> RuleEvents { get; set; }
    public List<RuleAction> RuleActions { get; set; }
}
