/*
 * A plain data holder that pairs a rule action's name with its user and role recipient strings.
 * Providers.RuleAction exposes one through ActionRecipients.
 */
using System.Text.Json;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Automation;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Membership.Requests;
using static System.Collections.Specialized.BitVector32;

namespace Ellano.Platform.Automation.Providers
{
    /// <summary>
    /// This is not Infos.ActionRecipient, which BaseActionProvider loads from the rule manager.
    /// </summary>
    public class ActionRecipient
    {
        public string RuleActionName { get; set; }
        public string UserRecipients { get; set; }
        public string RoleRecipients { get; set; }
    }
}
