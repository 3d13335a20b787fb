/*
 * Data for one rule under a provider: its mode, scheduler, type, start and end dates, condition,
 * status and schedule user email. It holds both flat event and action lists and grouped
 * EventGroups, all three nullable, plus an optional rule flow string.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Automation.Providers;

public class Rule
{
    public RuleProvider RuleProvider { get; set; }
    public string? RuleName { get; set; }
    public string? RuleProviderName { get; set; }
    public string AutomationMode { get; set; }
    public string Scheduler { get; set; }
    public string RuleType { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public string RuleCondition { get; set; }
    public int StatusId { get; set; }
    public string ScheduleUserEmail { get; set; }

    public List<EventGroup>? EventGroups { get; set; }
    public List<RuleEvent>? RuleEvents { get; set; }
    public List<RuleAction>? RuleActions { get; set; }

    public string? Ruleflow { get; set; }
}
