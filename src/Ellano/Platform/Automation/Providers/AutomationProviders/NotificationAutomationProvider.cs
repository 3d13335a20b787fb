/*
 * Sends a templated notification reminder to each recipient of a rule action, and also handles
 * instant reminders created outside a rule. ExecuteAsync renders the subject and body from
 * BString1 and BString2 using default and row tokens. It then looks up the rule, its provider and
 * the provider's doc type to find the primary key column, and fills redirect ids and a details URL
 * before sending one reminder per recipient. ExecuteInstantRemindersAsync follows the same
 * render-and-send path with the reminder's own subject, body, type and user list. Both reuse one
 * Reminder object, change only the recipient fields per send, and commit only a transaction they
 * opened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Keys;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Templates.Helpers;
using Event = Ellano.Platform.Automation.Infos.Event;
using ActiveRule = Ellano.Platform.Automation.Infos.ActiveRule;
using InstantReminder = Ellano.Platform.Reminders.Infos.InstantReminder;
using Recipient = Ellano.Platform.Communications.Requests.Recipient;
using Reminder = Ellano.Platform.Reminders.Requests.Reminder;
using RedirectOptions = Ellano.Platform.Reminders.Requests.RedirectOptions;
using ReminderType = Ellano.Platform.Reminders.Enums.ReminderType;
using ReminderStatus = Ellano.Platform.Reminders.Enums.ReminderStatus;

namespace Ellano.Platform.Automation.Providers.AutomationProviders
{
    public class NotificationAutomationProvider : BaseActionProvider, IActionProvider
    {
        #region Properties

        public string ActionName { get { return "Send Notification"; } }
        public UniqueKey SystemName { get { return Resources.AutomationProviders.SendNotification; } }
        public Package ClassPackage { get { return new Package("Ellano.Platform.Automation.Providers.AutomationProviders.NotificationAutomationProvider", "Ellano.Platform.Automation"); } }
        /// <summary>
        /// A new dictionary is built on each read; key 1 maps to "Read", pairing with the single
        /// event from GetResultActions.
        /// </summary>
        public Dictionary<int, string> ResultActions
        {
            get
            {
                return new Dictionary<int, string>
                {
                    {1, "Read"}
                };
            }
        }
        public string JsUrl { get { return "platform/automation/components/actions/actions.notification.js"; } }
        public string JsVariableName { get { return "Ellano.Platform.Automation.Components.SendNotification"; } }
        public bool IsInternalAction { get { return true; } }


        #endregion

        #region Public Methods
        public async Task<ActionResponse> ExecuteAsync(ActionRequest request, DataRow Tokens, Infos.RuleAction ruleActionInfo, List<Listener> Listeners, ActiveRule activeRuleInfo)
        {
            IRuleManager manager = DependencyConfig.Resolve<IRuleManager>();
            IReminderManager Mesmanager = DependencyConfig.Resolve<IReminderManager>();
            IFormManager formmanager = DependencyConfig.Resolve<IFormManager>();
            IDocTypeManager doctypemanager = DependencyConfig.Resolve<IDocTypeManager>();
            IMembershipManager membershipmanager = DependencyConfig.Resolve<IMembershipManager>();
            TemplateHelper helpers = new TemplateHelper();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                Dictionary<string, string> Defaulttokens = GetDefaultTokens(srequest, request.Identity.TenantId, activeRuleInfo.OldValue, activeRuleInfo.NewValue);
                var subject = helpers.GetTemplatedText(srequest, ruleActionInfo.BString1, Defaulttokens, Tokens);
                var body = helpers.GetTemplatedText(srequest, ruleActionInfo.BString2, Defaulttokens, Tokens);
                // The three lookups run in sequence because each needs an id from the previous
                // result: the rule gives the provider id, and the provider gives the doc type id.
                var ruleinfo = await manager.GetRuleAsync(srequest, ruleActionInfo.RuleId);
                var rpinfo = await manager.GetRuleProviderAsync(srequest, ruleinfo.Result.RuleProviderId);
                var doctypeinfo = await doctypemanager.GetDocTypeAsync(srequest, rpinfo.Result.DoctypeId);
                string DetailsUrl = "";

                // String5 is used as a literal URL unless it is wrapped in double braces.
                // "{{DetailLink}}" becomes the token "DetailLink", and the URL is that column's
                // value in the row. A name with no matching column makes the row indexer throw.
                if (!string.IsNullOrEmpty(ruleActionInfo.String5))
                {
                    DetailsUrl = ruleActionInfo.String5;
                    if (DetailsUrl.StartsWith("{{") && DetailsUrl.EndsWith("}}"))
                    {
                        // Replace strips every "{{" and "}}" in the text, not only the outer pair.
                        string token = DetailsUrl.Replace("{{", "").Replace("}}", "");
                        DetailsUrl = Tokens[token].ToString();
                    }
                }

                long reportid = 0;
                long dashboardid = 0;
                long dashboardgroupid = 0;
                // refid defaults to the row's value in the doc type's primary key column. The
                // direct cast needs a boxed Int64, so an int or DBNull value throws an
                // InvalidCastException.
                long refid = (long)Tokens[doctypeinfo.Result.PrimaryKeyColumn];
                long formid = 0;
                long formPkId = 0;
                // The versionguid column is optional; without it RefGuid stays an empty string.
                string refguid = Tokens.Table.Columns.Contains("versionguid") ? Tokens["versionguid"].ToString() : string.Empty;

                // BString3 names a row column holding the form record's key, which is cast to long
                // the same way as refid.
                if (!string.IsNullOrEmpty(ruleActionInfo.BString3))
                {
                    formPkId= (long)Tokens[ruleActionInfo.BString3];
                }

                // For parent actions, String2 can name another column whose value replaces the
                // primary key value in refid.
                if (ruleActionInfo.IsParent)
                {
                    if (!string.IsNullOrEmpty(ruleActionInfo.String2))
                    {
                        refid = (long)Tokens[ruleActionInfo.String2];
                    }
                }

                // These settings are numeric text. Convert.ToInt64 throws a FormatException on
                // non-numeric input. The dashboard ids are set only when BString11 and BString12
                // are both non-empty; otherwise both stay 0.
                if (!string.IsNullOrEmpty(ruleActionInfo.String6))
                {
                    formid = Convert.ToInt64(ruleActionInfo.String6);
                }
                if (!string.IsNullOrEmpty(ruleActionInfo.BString11) && !string.IsNullOrEmpty(ruleActionInfo.BString12))
                {
                    dashboardgroupid = Convert.ToInt64(ruleActionInfo.BString12);
                    dashboardid = Convert.ToInt64(ruleActionInfo.BString11);
                }

                if (!string.IsNullOrEmpty(ruleActionInfo.BString8))
                {
                    reportid = Convert.ToInt64(ruleActionInfo.BString8);
                }

                RedirectOptions redirectobj = new RedirectOptions { CreateFormId=formid,RefId = refid ,InstalledAppId= rpinfo.Result.InstalledAppId,FormPkId= formPkId, DashBoardGrpId= dashboardgroupid, DashBoardId= dashboardid,ReportId=reportid};
                // String4 is turned into text and parsed as a NotificationType name or number. A
                // number with no defined member still parses, and its ToString below is just the
                // digits.
                var urltype = (NotificationType)Enum.Parse(typeof(NotificationType), ruleActionInfo.String4.ToString());

                // UrlType stores the enum's name, and ReminderDate is taken in UTC.
                Reminder messRequest = new Reminder { Message = body,Subject=subject,ReminderUrl=DetailsUrl, ReminderTypeId = (int)ReminderType.Notification, FromUserId = request.Identity.UserId, FromEllanoId = request.Identity.EllanoId,ReminderDate = DateTime.UtcNow,ReminderStatusId = (int)ReminderStatus.Created, RuleActionId= ruleActionInfo.RuleActionId,ExecutedActionId= ruleActionInfo.ExecuteActionId,UrlType= urltype.ToString(), RefGuid=refguid, RedirectOptions= redirectobj };


                // result starts as a success, so an empty recipient list still returns "Sent".
                // Otherwise the method returns the response from the last send only, and earlier
                // responses are overwritten.
                ActionResponse result = ActionResponse.CreateSuccessResponse("Sent");
                List<Recipient> recipients = await GetReceipientsAsync(srequest, ruleActionInfo, Tokens, Listeners);
                // The same Reminder instance goes to every send, with only ToUserId and ToEllanoId
                // changed between iterations.
                foreach (var recipient in recipients)
                {
                    messRequest.ToUserId = recipient.ToUserId;
                    messRequest.ToEllanoId = recipient.ToEllanoId;
                    result = await Mesmanager.SendReminderAsync(request, messRequest);
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return result;
            }
        }
        /// <summary>
        /// Instant reminders have no rule context, so templating gets null default tokens and only
        /// row columns fill the placeholders.
        /// </summary>
        public async Task<ActionResponse> ExecuteInstantRemindersAsync(ActionRequest request, DataRow Tokens, InstantReminder instantreminderinfo)
        {
            IReminderManager Mesmanager = DependencyConfig.Resolve<IReminderManager>();
            IMembershipManager membershipmanager = DependencyConfig.Resolve<IMembershipManager>();
            TemplateHelper helpers = new TemplateHelper();

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                var subject = helpers.GetTemplatedText(srequest, instantreminderinfo.Subject, null, Tokens);
                var body = helpers.GetTemplatedText(srequest, instantreminderinfo.Body, null, Tokens);

                // String3 gets the same "{{column}}" substitution that String5 gets in
                // ExecuteAsync.
                string DetailsUrl = instantreminderinfo.String3;

                if (!string.IsNullOrEmpty(DetailsUrl) && DetailsUrl.StartsWith("{{") && DetailsUrl.EndsWith("}}"))
                {
                    string token = DetailsUrl.Replace("{{", "").Replace("}}", "");
                    DetailsUrl = Tokens[token].ToString();
                }

                // String4 holds the reminder type id as text. Convert.ToInt32 returns 0 for null
                // and throws on non-numeric text.
                int remindertypeid = Convert.ToInt32(instantreminderinfo.String4);

                // The redirect options start empty, with their ids left at defaults, because no
                // form, report or dashboard is configured for instant reminders.
                Reminder messRequest = new Reminder { Message = body, Subject = subject, ReminderUrl = DetailsUrl, ReminderTypeId = remindertypeid, FromUserId = request.Identity.UserId, FromEllanoId = request.Identity.EllanoId, ReminderDate = DateTime.UtcNow, ReminderStatusId = (int)ReminderStatus.Created ,RedirectOptions=new RedirectOptions() };

                // UrlType is set to Details only when a URL resolved; otherwise it is left unset.
                if (!string.IsNullOrEmpty(DetailsUrl))
                {
                    messRequest.UrlType = NotificationType.Details.ToString();
                }

                    ActionResponse result = ActionResponse.CreateSuccessResponse("Sent");
                // Recipients come from the reminder's Users list through an overload that needs no
                // rule action or listeners.
                List<Recipient> recipients = await GetReceipientsAsync(srequest, Tokens, instantreminderinfo.Users);
                foreach (var recipient in recipients)
                {
                    messRequest.ToUserId = recipient.ToUserId;
                    messRequest.ToEllanoId = recipient.ToEllanoId;
                    result = await Mesmanager.SendReminderAsync(request, messRequest);
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return result;
            }
        }
        /// <summary>
        /// The "Read" event has event type 9 and the NotificationRead result action's system name.
        /// It corresponds to key 1 in ResultActions.
        /// </summary>
        public List<Event> GetResultActions()
        {
            return new List<Event>
            {
                new Event{ EventName = "Read", SystemName=Resources.ResultActions.NotificationRead.ToString(), EventTypeId=9}
            };
        }
        #endregion
    }
}
