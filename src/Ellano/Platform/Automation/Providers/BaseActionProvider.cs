/*
 * Base for rule action providers that turns a rule action and the data row that fired it into a
 * list of message recipients. The first GetReceipientsAsync gathers, in order, primary users,
 * secondary users, users from pluggable recipient providers, document followers and external
 * contacts, then keeps one recipient per user id. The second overload does only the contact-column
 * and external steps. User ids are read from DataRow columns whose names are listed '|'-separated,
 * and each id read that way is looked up through the membership manager to fill its Ellano id.
 */
using System.Data;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Communications.Managers;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Membership.Enums;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Managers;
using System.Collections.Generic;
using Follower = Ellano.Platform.Forms.Infos.Follower;

namespace Ellano.Platform.Automation.Providers
{
    public abstract class BaseActionProvider
    {
        /// <summary>
        /// These are private and set in the constructor, so subclasses use them only through the
        /// helper methods below.
        /// </summary>
        IFollowerManager _followerManager;
        IRuleManager _ruleManager;
        IMembershipManager _membershipManager;
        /// <summary>
        /// The managers are resolved from DependencyConfig when a subclass is constructed, so
        /// construction depends on all three being resolvable.
        /// </summary>
        public BaseActionProvider()
        {
            _followerManager = DependencyConfig.Resolve<IFollowerManager>();
            _ruleManager = DependencyConfig.Resolve<IRuleManager>();
            _membershipManager = DependencyConfig.Resolve<IMembershipManager>();
        }

        /// <summary>
        /// Only FromValue and ToValue go into the map. The keys keep their double braces so they
        /// match placeholder text written as {{FromValue}} and {{ToValue}}, and null values are
        /// stored as given.
        /// </summary>
        protected Dictionary<string, string> GetDefaultTokens(SelectRequest request, long TenantId,  string FromValue, string ToValue)
        {
            Dictionary<string, string> tokens = new Dictionary<string, string>();
            tokens.Add("{{FromValue}}", FromValue);
            tokens.Add("{{ToValue}}", ToValue);
            return tokens;
        }

        /// <summary>
        /// Builds recipients for a rule action from the token row that triggered it. Users and
        /// SecondaryUsers hold '|'-separated column names of that row, not ids. The result keeps
        /// each user id once, in the order it first appears.
        /// </summary>
        protected async Task<List<Recipient>> GetReceipientsAsync(SelectRequest srequest, Infos.RuleAction ruleAction, DataRow tokens, List<Listener> listeners, DataTable ExternalTokens = null)
        {
            IReflectionHelper helper = DependencyConfig.Resolve<IReflectionHelper>();
            List<Recipient> recipients = new List<Recipient>();

            string[] users = ruleAction.Users.Split('|');
            string[] secondaryusers = ruleAction.SecondaryUsers.Split('|');

            foreach (string user in users)
            {
                if (string.IsNullOrEmpty(user)) continue;

                // Each part is a column name in the token row. A DBNull cell becomes an empty
                // string and is skipped, while a name with no matching column makes the DataRow
                // indexer throw.
                string contactid = tokens[user].ToString();
                long touserid = 0;

                if (string.IsNullOrEmpty(contactid)) continue;

                // A cell may hold several ids, e.g. "12|0|15": 12 and 15 each get a recipient, and
                // the 0 and any empty parts are skipped. touserid stays 0, so the single-id step
                // below is passed over.
                if (contactid.Contains("|"))
                {
                    string[] assignusers = contactid.Split('|');

                    foreach (string auser in assignusers)
                    {
                        if (string.IsNullOrEmpty(auser)) continue;

                        // Convert.ToInt64 throws on text that is not a whole number, which ends
                        // the whole call instead of skipping the entry.
                        long toauserid = Convert.ToInt64(auser);

                        if (toauserid == 0) continue;

                        // Lookups are awaited one at a time, so cost grows with the number of ids.
                        // The user's EllanoId is copied onto the recipient.
                        SelectResponse<User> auserinfo = await _membershipManager.GetUserAsync(srequest, toauserid);

                        recipients.Add(new Recipient()
                        {
                            MessageId = 0,
                            RecipientStatus = RecipientStatus.UnRead,
                            RecipientType = RecipientType.TO,
                            ToUserId = toauserid,
                            ToEllanoId = auserinfo.Result.EllanoId,
                            ToRecipientType = ToRecipientType.Internal
                        });
                    }
                }
                else
                    touserid = Convert.ToInt64(contactid);

                // A single cell of "0" also lands here as 0 and is skipped.
                if (touserid == 0) continue;

                SelectResponse<User> userinfo = await _membershipManager.GetUserAsync(srequest, touserid);

                recipients.Add(new Recipient()
                {
                    MessageId = 0,
                    RecipientStatus = RecipientStatus.UnRead,
                    RecipientType = RecipientType.TO,
                    ToUserId = touserid,
                    ToEllanoId = userinfo.Result.EllanoId,
                    ToRecipientType = ToRecipientType.Internal
                });
            }
            // Secondary users follow the same parsing; every secondary recipient sets IsSecondary.
            foreach (string secondaryuser in secondaryusers)
            {
                if (string.IsNullOrEmpty(secondaryuser)) continue;
                string contactid = tokens[secondaryuser].ToString();
                long touserid = 0;
                if (string.IsNullOrEmpty(contactid)) continue;

                if (contactid.Contains("|"))
                {
                    string[] assignusers = contactid.Split('|');

                    foreach (string auser in assignusers)
                    {
                        if (string.IsNullOrEmpty(auser)) continue;

                        long toauserid = Convert.ToInt64(auser);

                        if (toauserid == 0) continue;

                        SelectResponse<User> auserinfo = await _membershipManager.GetUserAsync(srequest, toauserid);
                        recipients.Add(new Recipient()
                        {
                            MessageId = 0,
                            RecipientStatus = RecipientStatus.UnRead,
                            RecipientType = RecipientType.TO,
                            ToUserId = toauserid,
                            ToEllanoId = auserinfo.Result.EllanoId,
                            IsSecondary = true,
                            ToRecipientType = ToRecipientType.Internal
                        });
                    }
                }
                else
                    touserid = Convert.ToInt64(contactid);

                if (touserid == 0) continue;

                SelectResponse<User> userinfo = await _membershipManager.GetUserAsync(srequest, touserid);
                recipients.Add(new Recipient()
                {
                    MessageId = 0,
                    RecipientStatus = RecipientStatus.UnRead,
                    RecipientType = RecipientType.TO,
                    ToUserId = touserid,
                    ToEllanoId = userinfo.Result.EllanoId,
                    IsSecondary = true,
                    ToRecipientType = ToRecipientType.Internal
                });
            }

            // Both lookups run once per call, before the loop. If either returns no result, no
            // recipient provider contributes anything.
            SelectResponse<List<RecipientProvider>> recipientprovidersinfo = await _ruleManager.GetRecipientProvidersAsync(srequest);
            SelectResponse<Infos.ActionRecipient> actionrecipientinfo = await _ruleManager.GetActionRecipientAsync(srequest, ruleAction.RuleActionId);

            if (recipientprovidersinfo.Result != null)
            {
                foreach (RecipientProvider recipientProvider in recipientprovidersinfo.Result)
                {
                    if (actionrecipientinfo.Result != null)
                    {
                        Infos.ActionRecipient resobj = actionrecipientinfo.Result;

                        // Each provider names, by ColumnName, a property of the action's recipient
                        // record. That property's text is read by reflection and split on '|' into
                        // the values handed to the provider.
                        string value1 = resobj.GetType().GetProperty(recipientProvider.ColumnName).GetValue(resobj).ToString();

                        string[] recipientcolumns = resobj.GetType().GetProperty(recipientProvider.ColumnName).GetValue(resobj).ToString().Split('|');

                        // The provider implementation is created from its AssemblyName through the
                        // reflection helper, once per provider on each call.
                        IRecipientProvider RProvider = helper.Create<IRecipientProvider>(recipientProvider.AssemblyName);

                        if (recipientcolumns.Length > 0)
                        {
                            var result = await RProvider.GetReceipientsAsync(srequest, recipientcolumns);
                            // Provider results are appended after the users found so far, so in
                            // the dedupe below an earlier primary or secondary entry for the same
                            // id wins.
                            recipients = recipients.Concat(result).ToList();
                        }
                    }
                }
            }

            // Followers are found through the row's versionguid column, so the row must have that
            // column when this flag is set. Follower recipients carry only a user id, not an
            // Ellano id.
            if (ruleAction.IsFollowerRequired)
            {
                string refGuid = tokens["versionguid"].ToString();
                SelectResponse<List<Follower>> followerInfo = await _followerManager.GetFollowersAsync(srequest, refGuid);

                foreach (Follower follow in followerInfo.Result)
                {
                    recipients.Add(new Recipient()
                    {
                        MessageId = 0,
                        RecipientStatus = RecipientStatus.UnRead,
                        RecipientType = RecipientType.TO,
                        ToUserId = follow.UserId,
                        ViewedDate = DateTime.Now,
                        ToRecipientType = ToRecipientType.Internal
                    });
                }

            }

            if (ExternalTokens != null)
            {
                // Every external row must have emailaddress and phonenumber columns; userid is
                // optional.
                bool userColumnContains = ExternalTokens.Columns.Contains("userid");
                int userid = 0;
                foreach (DataRow externalRow in ExternalTokens.Rows)
                {

                    // The rule manager is asked once per row. Only whether it returns a record
                    // decides if the row is added; the record's fields are not read.
                    SelectResponse<Infos.ActionRecipient> externalrecipients = await _ruleManager.GetExternalRecipientsAsync(srequest, ruleAction.RuleActionId);
                    if (externalrecipients.Result != null)
                    {
                        var email = externalRow["emailaddress"];
                        var phonenumber =  externalRow["phonenumber"].ToString();
                        // Without a userid column, rows get ids -1, -2, -3, …; these cannot match
                        // internal user ids in the dedupe.
                        long touser = userColumnContains ? Convert.ToInt64(externalRow["userid"]) : -(++userid);
                        recipients.Add(new Recipient()
                        {
                            MessageId = 0,
                            RecipientStatus = RecipientStatus.UnRead,
                            RecipientType = RecipientType.TO,
                            ToUserId = touser,
                            ViewedDate = DateTime.Now,
                            ToUserMailAddress = email.ToString(),
                            ToRecipientType = ToRecipientType.External,
                            PhoneNumber = phonenumber
                        });
                    }
                }
            }

            // Keeps the first recipient for each ToUserId, in first-seen order. E.g. primary ids 5
            // and 7 plus secondary id 7 give [5, 7, 7(secondary)]. The distinct ids are 5 and 7,
            // and the 7 kept is the primary one, so its IsSecondary is false.
            List<Recipient> distinctList = new List<Recipient>();

            IEnumerable<long> recipientsdata = recipients.Select(x => x.ToUserId).Distinct();

            foreach (long recipientid in recipientsdata)
            {
                distinctList.Add(recipients.Where(x => x.ToUserId == recipientid).FirstOrDefault());
            }


            return distinctList.ToList();
        }

        /// <summary>
        /// Lighter variant: it reads ids from the columns named '|'-separated in ContactColumns and
        /// adds any external rows. It has no secondary users, recipient providers or followers, and
        /// its internal recipients leave ToRecipientType and IsSecondary at their defaults.
        /// </summary>
        protected async Task<List<Recipient>> GetReceipientsAsync(SelectRequest srequest, DataRow row,string ContactColumns, DataTable ExternalTokens = null)
        {
            IReflectionHelper helper = DependencyConfig.Resolve<IReflectionHelper>();
            List<Recipient> recipients = new List<Recipient>();

            string[] users = ContactColumns.Split('|');


            foreach (string user in users)
            {
                if (string.IsNullOrEmpty(user)) continue;

                string contactid = row[user].ToString();
                long touserid = 0;

                if (string.IsNullOrEmpty(contactid)) continue;

                // This uses the same multi-id handling as the first overload, so "12|0|15" yields
                // recipients 12 and 15.
                if (contactid.Contains("|"))
                {
                    string[] assignusers = contactid.Split('|');

                    foreach (string auser in assignusers)
                    {
                        if (string.IsNullOrEmpty(auser)) continue;

                        long toauserid = Convert.ToInt64(auser);

                        if (toauserid == 0) continue;

                        SelectResponse<User> auserinfo = await _membershipManager.GetUserAsync(srequest, toauserid);

                        recipients.Add(new Recipient()
                        {
                            MessageId = 0,
                            RecipientStatus = RecipientStatus.UnRead,
                            RecipientType = RecipientType.TO,
                            ToUserId = toauserid,
                            ToEllanoId = auserinfo.Result.EllanoId
                        });
                    }
                }
                else
                    touserid = Convert.ToInt64(contactid);

                if (touserid == 0) continue;

                SelectResponse<User> userinfo = await _membershipManager.GetUserAsync(srequest, touserid);

                recipients.Add(new Recipient()
                {
                    MessageId = 0,
                    RecipientStatus = RecipientStatus.UnRead,
                    RecipientType = RecipientType.TO,
                    ToUserId = touserid,
                    ToEllanoId = userinfo.Result.EllanoId,
                   
                });
            }

            if (ExternalTokens != null)
            {
                bool userColumnContains = ExternalTokens.Columns.Contains("userid");
                int userid = 0;
                foreach (DataRow externalRow in ExternalTokens.Rows)
                {
                        var email = externalRow["emailaddress"];
                        var phonenumber = externalRow["phonenumber"].ToString();
                        long touser = userColumnContains ? Convert.ToInt64(externalRow["userid"]) : userid + 1;
                        recipients.Add(new Recipient()
                        {
                            MessageId = 0,
                            RecipientStatus = RecipientStatus.UnRead,
                            RecipientType = RecipientType.TO,
                            ToUserId = touser,
                            ViewedDate = DateTime.Now,
                            ToUserMailAddress = email.ToString(),
                            ToRecipientType = ToRecipientType.External,
                            PhoneNumber = phonenumber
                        });
                    
                }
            }

            // Unlike the first overload, duplicates are removed with Recipient's default equality
            // comparer, not by ToUserId.
            IEnumerable<Recipient> distinctList = recipients.Distinct();

            return distinctList.ToList();
        }
    }
}
