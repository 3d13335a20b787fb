/*
 * A top-level holder whose only content is a list of rule providers.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Automation.Providers;

public class NotificationRules
{
    public List<RuleProvider> RuleProviders { get; set; }
}
