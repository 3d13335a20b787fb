/*
 * Sends WhatsApp template messages as an automation action, both for rule actions and for instant
 * reminders. ExecuteAsync follows the rule to its doc type to find the record's key column. It
 * fills template body, header and button values from the triggering DataRow, can attach an
 * uploaded or generated file, and then sends one message per resolved recipient.
 * ExecuteInstantRemindersAsync does the same with body values only. Both work inside a request
 * transaction that is committed only when the method opened it, and both return the response of
 * the last send.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Communications.Managers;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Communications.WhatsApp.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Communications.Whatsapp.Managers;
using Ellano.Platform.Communications.Whatsapp.Requests;
using Ellano.Core.Helpers;
using Ellano.Platform.Templates.Managers;
using Ellano.Platform.Templates.Infos;
using Ellano.Core.Helpers.Files.Requests;
using System.Text.RegularExpressions;
using Event = Ellano.Platform.Automation.Infos.Event;
using ActiveRule = Ellano.Platform.Automation.Infos.ActiveRule;
using RuleAction = Ellano.Platform.Automation.Infos.RuleAction;

namespace Ellano.Platform.Communications.Providers.AutomationProviders
{
    /// <summary>
    /// The identity properties below return fixed values, and ClassPackage builds a new Package on
    /// every read.
    /// </summary>
    public class WhatsAppAutomationProvider : BaseActionProvider, IActionProvider
    {

        #region Properties

        public string ActionName
        {
            get
            {
                return "Send WhatsApp";
            }
        }

        public UniqueKey SystemName
        {
            get
            {
                return Ellano.Platform.Communications.WhatsApp.Resources.Resources.AutomationProviders.SendWhatsApp;
            }
        }

        public Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Communications.Providers.AutomationProviders.WhatsAppAutomationProvider", "Ellano.Platform.Communications.WhatsApp");
            }
        }

        public Dictionary<int, string> ResultActions { get; set; }

        public string JsUrl => "platform/automation/components/actions/actions.whatsapp.js";

        public string JsVariableName => "Ellano.Platform.Automation.Components.SendWhatsApp";

        public bool IsInternalAction => true;

        #endregion

        #region Functions

        #region Excute

        /// <summary>
        /// Action settings are read from ruleActionInfo: String1 is the template id, String6 the
        /// body columns, BString1 the header, BString2 the button, BString3 the attachments,
        /// String4 the print provider, BString4 the print key column, BString11 the sender id,
        /// String2 the message type and String3 the language code. A missing template returns error
        /// "501" before anything is sent.
        /// </summary>
        public async Task<ActionResponse> ExecuteAsync(ActionRequest request, DataRow Tokens, RuleAction ruleActionInfo, List<Listener> Listeners, ActiveRule activeRuleInfo)
        {

            var doctypemanager = Dependency.DependencyConfig.Resolve<IDocTypeManager>();
            var manager = Dependency.DependencyConfig.Resolve<IRuleManager>();
            var whatsappmanager = new Ellano.Platform.Communications.Whatsapp.Managers.WhatsappManager();
            var templateManager = Dependency.DependencyConfig.Resolve<ITemplateManager>();

            // The commit further down runs only when StartedLocal is set, so a transaction opened
            // by a caller is left for that caller to finish. The early template-not-found return
            // leaves the using block without committing.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };

                List<string> bodyparms = new List<string>();
                List<string> headerparams = new List<string>();
                Dictionary<string, List<string>> buttonparams = new Dictionary<string, List<string>>();
                string templatename = "";

                // The rule, then its rule provider, then the doc type are loaded in sequence
                // because only the doc type knows the record's primary key column. Each Result is
                // dereferenced directly.
                var ruleinfo = await manager.GetRuleAsync(srequest, ruleActionInfo.RuleId);

                var rpinfo = await manager.GetRuleProviderAsync(srequest, ruleinfo.Result.RuleProviderId);

                var doctypeinfo = await doctypemanager.GetDocTypeAsync(srequest, rpinfo.Result.DoctypeId);

                // String1 must convert to a long, and a non-numeric value makes Convert.ToInt64
                // throw.
                var templateInfo = await templateManager.GetTemplateAsync(srequest, Convert.ToInt64(ruleActionInfo.String1));

                if (templateInfo.Result != null)
                {
                    templatename = templateInfo.Result.TemplateName;
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("501", "Template Not Found");
                }


                long refid = 0;
                var refguid = "";

                // This is an unboxing cast, so the key column must hold a long; an int-typed
                // column throws InvalidCastException.
                refid = (long)Tokens[doctypeinfo.Result.PrimaryKeyColumn];
                // versionguid is optional; when it is absent refguid stays empty, and that empty
                // value is also the one passed to the external report lookup.
                if (Tokens.Table.Columns.Contains("versionguid"))
                    refguid = Tokens["versionguid"].ToString(); 

                Dictionary<string, string> Defaulttokens = GetDefaultTokens(srequest, request.Identity.TenantId, activeRuleInfo.OldValue, activeRuleInfo.NewValue);

                if (!string.IsNullOrEmpty(ruleActionInfo.String6))
                {
                    // String6 holds column names separated by "|". For example, "name|amount" adds
                    // two body values in that order. A name that is not a column of the row makes
                    // the DataRow indexer throw, and a DBNull value becomes an empty string.
                    string[] bodytokens = ruleActionInfo.String6.Split("|");
                    foreach (var item in bodytokens)
                    {
                        bodyparms.Add(Tokens[item].ToString());
                    }
                }


                if (!string.IsNullOrEmpty(ruleActionInfo.BString1))
                {
                    var header = ruleActionInfo.BString1;
                    // Each {{token}} match replaces the whole header with that column's value, so
                    // surrounding text is dropped and only the last match counts. For example,
                    // "Order {{code}}" with code = A1 yields "A1". A header with no placeholders
                    // is sent as written.
                    string regexPattern = @"\{{2}([^\{\}]+)\}{2}";
                    Regex regex = new Regex(regexPattern);
                    var matches = regex.Matches(ruleActionInfo.BString1);
                    foreach (var item in matches)
                    {
                        var token = item.ToString().Replace("{{", "").Replace("}}", "");
                        header = Tokens[token].ToString();
                    }

                    headerparams.Add(header);
                }

                if (!string.IsNullOrEmpty(ruleActionInfo.BString2))
                {
                    // Unlike the header, button placeholders are substituted in place and the
                    // surrounding text is kept. For example, "track/{{id}}" with id = 7 gives
                    // "track/7". The result is stored as a single value under button key "0".
                    var btntoken = ruleActionInfo.BString2;
                    string regexPattern = @"\{{2}([^\{\}]+)\}{2}";
                    Regex regex = new Regex(regexPattern);
                    var matches = regex.Matches(ruleActionInfo.BString2);
                    foreach (var item in matches)
                    {
                        var token = item.ToString().Replace("{{", "").Replace("}}", "");
                        string val = Tokens[token].ToString();
                        btntoken = btntoken.Replace(item.ToString(), val);

                    }

                    List<string> btn = new List<string>() { btntoken };

                    buttonparams["0"] = btn;
                }

                // The literal string "null" is the file name sent when no attachment is produced.
                var filename = "null";
                var file = "";
                if (!string.IsNullOrEmpty(ruleActionInfo.BString3))
                {
                    IFileHelper filehelper = Dependency.DependencyConfig.Resolve<IFileHelper>();
                    // BString3 is a JSON list of files. Every entry is saved, but filename ends up
                    // from the last entry and file from the last save that returned a non-empty
                    // path.
                    List<File> externalAttachments = Ellano.Core.Helpers.JsonHelper.DeserializeJson<List<File>>(ruleActionInfo.BString3);
                    if (externalAttachments.Count > 0)
                    {
                        foreach (var externalAttachment in externalAttachments)
                        {
                            var fileinfo = new File(externalAttachment.FileData, externalAttachment.FileName)
                            {
                                ByteData = externalAttachment.ByteData,
                                FileId = externalAttachment.FileId,
                                FilePath = externalAttachment.FilePath,
                                FileType = externalAttachment.FileType,
                                Data = externalAttachment.Data
                            };
                            filename = externalAttachment.FileName;
                            string filepath = await filehelper.SaveFileAsync(fileinfo, request.Identity.TenantId);
                            if (!string.IsNullOrEmpty(filepath))
                            {
                                file = filepath;
                            }
                        }
                    }
                }



                // A non-zero String4 selects a print provider whose generated file replaces any
                // attachment from BString3. The record key defaults to the doc type's primary key,
                // and BString4, when set, names a different column to use as the key.
                if (ruleActionInfo.String4 != 0)
                {
                    long printkeyvalue = Convert.ToInt64(Tokens[doctypeinfo.Result.PrimaryKeyColumn]);
                    if (!string.IsNullOrEmpty(ruleActionInfo.BString4))
                    {
                        printkeyvalue = Convert.ToInt64(Tokens[ruleActionInfo.BString4]);
                    }
                    long printProviderId = ruleActionInfo.String4;
                    var templateinfo = await templateManager.GetPrintProviderAsync(srequest, printProviderId);
                    if (templateinfo.Result != null)
                    {
                        var internalFileInfo = new SelectResponse<PrintTemplate>();
                        var filetype = "PDF";
                        // Provider type 2 produces a CSV, and every other type produces a PDF.
                        if (templateinfo.Result.PrintProviderTypeId == 2)
                        {
                            filetype = "CSV";
                            var info = await templateManager.GenerateTemplateCsvAsync(request, printProviderId, printkeyvalue);
                            internalFileInfo.Result = info.Result;
                        }
                        else
                        {
                            var info = await templateManager.GenerateTemplatePDFAsync(request, printProviderId, printkeyvalue);
                            internalFileInfo.Result = info.Result;
                        }
                        if (internalFileInfo.Result != null)
                        {
                            filename = internalFileInfo.Result.FileName;
                            file = internalFileInfo.Result.FilePath;
                        }
                    }
                }
                // The stored path is expanded to a full path and appended to headerparams, after
                // any text header value added earlier.
                if (!string.IsNullOrEmpty(file))
                {
                    IFileHelper fileHelper = Dependency.DependencyConfig.Resolve<IFileHelper>();
                    file = fileHelper.GetFullPath(file);
                    headerparams.Add(file);
                }
                long senderid = 0;
                // BString11 must be numeric when present, and the sender id stays 0 when it is
                // empty.
                if (!string.IsNullOrEmpty(ruleActionInfo.BString11))
                {
                    senderid = Convert.ToInt64(ruleActionInfo.BString11);
                }
                // One request object is built once and reused for every recipient. The country
                // code is fixed at "91", and only ToUserId and phoneNumber change per send.
                var reqobj = new Ellano.Platform.Communications.Whatsapp.Requests.WhatsApp()
                {
                    SenderId = senderid,
                    countryCode = "91",
                    RuleActionId = ruleActionInfo.RuleActionId,
                    RefGuid = refguid,
                    RefId = refid,
                    type = ruleActionInfo.String2,
                    template = new Ellano.Platform.Communications.Whatsapp.Requests.Messagetemplate()
                    {
                        bodyValues = bodyparms,
                        fileName = filename,
                        headerValues = headerparams,
                        buttonValues = buttonparams,
                        languageCode = ruleActionInfo.String3,
                        name = templatename
                    }

                };

                ActionResponse result = ActionResponse.CreateSuccessResponse("Sent");

                // The external report table stays empty unless ExternalReportId is set, in which
                // case it is fetched using refguid.
                var externaltokens = new DataTable();

                if (ruleActionInfo.ExternalReportId != 0)
                {
                    externaltokens = await manager.GetExternalReportAsync(srequest, refguid, ruleActionInfo.ExternalReportId);
                }
                var recipients = await GetReceipientsAsync(srequest, ruleActionInfo, Tokens, Listeners, externaltokens);


                // Each send overwrites result, so the caller sees only the last recipient's
                // response. When there are no recipients, the initial "Sent" success is returned.
                foreach (var recipient in recipients)
                {
                    reqobj.ToUserId = recipient.ToUserId;
                    reqobj.phoneNumber = recipient.PhoneNumber.ToString();
                    result = await whatsappmanager.SendWhatsAppMessageAsync(request, reqobj);
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return result;
            }
        }

        /// <summary>
        /// The synchronous variant sends nothing and always reports success.
        /// </summary>
        public ActionResponse ExecuteInstantReminders(ActionRequest request, DataRow Tokens, InstantReminder instantreminderinfo)
        {

            ActionResponse result = ActionResponse.CreateSuccessResponse("Success");

            return result;
        }

        /// <summary>
        /// Instant reminder settings come from instantreminderinfo: String1 is the template id,
        /// String3 the "|"-separated token columns, String2 the sender id, String4 the message type
        /// and String5 the language code. No header, button or attachment is built, and RefId is 0.
        /// </summary>
        public async Task<ActionResponse> ExecuteInstantRemindersAsync(ActionRequest request, DataRow Tokens, InstantReminder instantreminderinfo)
        {

            var doctypemanager = Dependency.DependencyConfig.Resolve<IDocTypeManager>();
            var manager = Dependency.DependencyConfig.Resolve<IRuleManager>();

            var whatsappmanager = new Ellano.Platform.Communications.Whatsapp.Managers.WhatsappManager();

            var templateManager = Dependency.DependencyConfig.Resolve<ITemplateManager>();

            using (var requestTrans = await request.BeginTransactionAsync())
            {

                var srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                List<string> bodyparms = new List<string>();
                string templatename = "";
                var templateInfo = await templateManager.GetTemplateAsync(srequest, Convert.ToInt64(instantreminderinfo.String1));


                if (templateInfo.Result != null)
                {
                    templatename = templateInfo.Result.TemplateName;


                }
                else
                {
                    return ActionResponse.CreateErrorResponse("501", "Template Not Found");
                }
                if (!string.IsNullOrWhiteSpace(instantreminderinfo.String3))
                {
                    string[] tokensdata = instantreminderinfo.String3.Split("|");
                    foreach (var token in tokensdata)
                    {
                        // A token is used only if it occurs somewhere in Body as a plain
                        // substring. For example, with "name|city" and a body mentioning only
                        // name, one value is added. A short token such as "id" would also match
                        // inside "paid".
                        if (!string.IsNullOrEmpty(token) && instantreminderinfo.Body.Contains(token))
                        {
                            bodyparms.Add(Tokens[token].ToString());
                        }

                    }

                }



                long senderid = 0;
                if (!string.IsNullOrEmpty(instantreminderinfo.String2))
                {
                    senderid = Convert.ToInt64(instantreminderinfo.String2);
                }
                var reqobj = new Ellano.Platform.Communications.Whatsapp.Requests.WhatsApp()
                {
                    SenderId = senderid,
                    countryCode = "91",
                    RuleActionId = instantreminderinfo.ActionId,
                    RefId = 0,
                    type = instantreminderinfo.String4,
                    template = new Ellano.Platform.Communications.Whatsapp.Requests.Messagetemplate()
                    {
                        bodyValues = bodyparms,
                        headerValues = new List<string>(),

                        buttonValues = new Dictionary<string, List<string>>(),

                        fileName = "null",

                        languageCode = instantreminderinfo.String5,
                        name = templatename
                    }

                };

                ActionResponse result = ActionResponse.CreateSuccessResponse("Sent");

                // Recipients come from the reminder's Users with no external report table; the
                // lookup runs in the base class's overload.
                var recipients = await GetReceipientsAsync(srequest, Tokens, instantreminderinfo.Users, null);
                foreach (var recipient in recipients)
                {
                    reqobj.ToUserId = recipient.ToUserId;
                    reqobj.phoneNumber = recipient.PhoneNumber.ToString();
                    // As in ExecuteAsync, the shared request object is mutated per recipient and
                    // only the last send's response is kept.
                    result = await whatsappmanager.SendWhatsAppMessageAsync(request, reqobj);
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return result;
            }

        }

        #endregion

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public List<Event> GetResultActions()
        {
            return new List<Event>();
        }

        #endregion
    }
}
