/*
 * Handles rule recipients that are users. It converts between pipe-separated user ids and user
 * names, and expands ids into Recipient entries for sending. Export and Import are inverse
 * mappings through IMembershipManager, and both skip empty segments and users the manager does not
 * find. GetReceipientsAsync builds To recipients marked NotSent with MessageId 0, and treats id 1
 * as all users by handing off to GetAllUsersAsync. The membership manager is resolved from
 * DependencyConfig inside each method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Automation.Providers.RecipientProviders;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Membership.Managers;

namespace Ellano.Platform.Automation.Providers.RecipientProviders
{
    using Resources = Ellano.Platform.Membership.Resources;
    public class UserRecipientProvider : IRecipientProvider
    {
        public string RecipientName
        {
            get
            {
                return "Users";
            }
        }

        public UniqueKey SystemName
        {
            get
            {
                return Resources.RecipientProviders.Users;
            }
        }

        public Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Automation.Providers.RecipientProviders.UserRecipientProvider", "Ellano.Platform.Automation");
            }
        }

        public UniqueKey ReportUniqueKey
        {
            get
            {
                return Resources.Reports.User;
            }
        }

        public string ColumnName
        {
            get
            {
                return "UserRecipients";
            }
        }

        public string DisplayName
        {
            get
            {
                return "Contacts";
            }
        }

        /// <summary>
        /// IdColumn and ValueColumn name the id and display columns, matching the UserId and
        /// UserName values that Export and Import translate between.
        /// </summary>
        public string IdColumn
        {
            get
            {
                return "UserId";
            }
        }

        public string ValueColumn
        {
            get
            {
                return "UserName";
            }
        }

        /// <summary>
        /// Example: "|5|9" splits into "", "5" and "9". The empty part is skipped, and if both
        /// users exist the result is "|nameOf5|nameOf9", so a non-empty result always starts with a
        /// separator. An unknown id is dropped without error. Recipients must not be null, and a
        /// non-numeric segment makes Convert.ToInt64 throw.
        /// </summary>
        public async Task<string> ExportReceipientsAsync(SelectRequest srequest, string Recipients)
        {
            string recipients = "";
            var _membershipManager = DependencyConfig.Resolve<IMembershipManager>();

            var RecipientsArray = Recipients.Split('|');
            foreach (var recolumn in RecipientsArray)
            {
                if (!string.IsNullOrEmpty(recolumn))
                {
                    var touserid = System.Convert.ToInt64(recolumn);

                    var userinfo = await _membershipManager.GetUserAsync(srequest, touserid);
                    if (userinfo.Result != null)
                    {
                        recipients = recipients + "|" + userinfo.Result.UserName;
                    }

                }

            }

            return recipients;
        }

        /// <summary>
        /// Takes ids that are already split, unlike the string-based Export and Import. Empty
        /// entries are skipped, and ids with no matching user add nothing.
        /// </summary>
        public async Task<List<Recipient>> GetReceipientsAsync(SelectRequest srequest, string[] Recipients)
        {
            List<Recipient> recipients = new List<Recipient>();
            var _membershipManager = DependencyConfig.Resolve<IMembershipManager>();
            foreach (var recolumn in Recipients)
            {
                if (!string.IsNullOrEmpty(recolumn))
                {
                    var touserid = System.Convert.ToInt64(recolumn);
                    // Entries are handled in order. Id 1 discards whatever was gathered so far,
                    // replaces it with every user and stops the loop, so for ["3","1","4"] user 3
                    // is replaced and user 4 is never read.
                    if (touserid == 1)
                    {
                        recipients = await this.GetAllUsersAsync(srequest);
                        break;
                    }
                    else
                    {
                        var userinfo = await _membershipManager.GetUserAsync(srequest, touserid);
                        if (userinfo.Result != null)
                        {
                            // Each user found becomes a To recipient with NotSent status and
                            // MessageId 0, carrying its EllanoId and phone number.
                            recipients.Add(new Recipient()
                            {
                                MessageId = 0,
                                RecipientStatus = RecipientStatus.NotSent,
                                RecipientType = RecipientType.To,
                                ToUserId = touserid,
                                ToEllanoId = userinfo.Result.EllanoId,
                                PhoneNumber = userinfo.Result.PhoneNumber
                            });
                        }
                    }

                }
            }
            return recipients;
        }
        /// <summary>
        /// Returns an empty list when the manager yields null or no users. Otherwise it returns one
        /// NotSent To recipient per user, keyed by UserId and EllanoId.
        /// </summary>
        public async Task<List<Recipient>> GetAllUsersAsync(SelectRequest srequest)
        {
            var _membershipManager = DependencyConfig.Resolve<IMembershipManager>();
            List<Recipient> recipients = new List<Recipient>();
            var recipientsinfo = await _membershipManager.GetUsersAsync(srequest);
            if (recipientsinfo.Result != null && recipientsinfo.Result.Count > 0)
            {
                foreach (var recipient in recipientsinfo.Result)
                {
                    recipients.Add(new Recipient()
                    {
                        MessageId = 0,
                        RecipientStatus = RecipientStatus.NotSent,
                        RecipientType = RecipientType.To,
                        ToUserId = recipient.UserId,
                        ToEllanoId = recipient.EllanoId
                    });

                }
            }
            return recipients;
        }
        /// <summary>
        /// The reverse of ExportReceipientsAsync. Each non-empty name is looked up with
        /// GetUserByNameAsync and its UserId is appended after a "|", so "|nameA|nameB" becomes
        /// "|idA|idB" when both users exist. Names with no match are dropped, and Recipients must
        /// not be null.
        /// </summary>
        public async Task<string> ImportReceipientsAsync(SelectRequest srequest, string Recipients)
        {
            string recipients = "";
            var _membershipManager = DependencyConfig.Resolve<IMembershipManager>();

            var RecipientsArray = Recipients.Split('|');
            foreach (var recolumn in RecipientsArray)
            {
                if (!string.IsNullOrEmpty(recolumn))
                {
                    var userinfo = await _membershipManager.GetUserByNameAsync(srequest, recolumn);
                    if (userinfo.Result != null)
                        recipients = recipients + "|" + userinfo.Result.UserId.ToString();
                }
            }

            return recipients;

        }
    }
}
