/*
 * Resolves role-based recipients for automated messages and converts role selections between role
 * ids and internal role names. GetReceipientsAsync turns role id strings into Recipient entries by
 * listing the users in each role, then loading each user's membership record for ids and phone
 * number. ExportReceipientsAsync maps pipe-separated role ids to distinct internal role names, and
 * ImportReceipientsAsync maps each name back to every role id carrying that internal role. A round
 * trip can therefore return more ids than were exported when several roles share one internal
 * role.
 */
namespace Ellano.Platform.Automation.Providers.RecipientProviders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Ellano.Dependency;
    using Ellano.Platform.Communications.Enums;
    using Ellano.Platform.Communications.Requests;
    using Ellano.Platform.Communications.Providers;
    using Ellano.Platform.Communications.Infos;
    using Ellano.Platform.Data;
    using Ellano.Platform.Keys;
    using Ellano.Platform.Membership.Enums;
    using Ellano.Platform.Membership.Infos;
    using Membership = Membership.Resources;
    using Ellano.Platform.Membership.Managers;
    using Recipient = Ellano.Platform.Communications.Requests.Recipient;
    using InternalRole = Ellano.Platform.Membership.Enums.InternalRole;

    public class RoleRecipientProvider : IRecipientProvider
    {
        public string RecipientName => "Roles";

        public UniqueKey SystemName => Membership.RecipientProviders.Roles;

        public Package ClassPackage => new Package("Ellano.Platform.Automation.Providers.RecipientProviders.RoleRecipientProvider", "Ellano.Platform.Automation");
        
        public UniqueKey ReportUniqueKey => Membership.Reports.Role;

        public string ColumnName => "RoleRecipients";

        public string DisplayName => "Roles";

        public string IdColumn => "RoleId";

        public string ValueColumn => "RoleName";

        /// <summary>
        /// Empty entries are skipped. Each non-empty entry must parse as a long, or Convert.ToInt64
        /// throws and the whole call fails.
        /// </summary>
        public async Task<List<Recipient>> GetReceipientsAsync(SelectRequest srequest, string[] Recipients)
        {
            var exRecipients = new List<Recipient>();
            var membershipManager = DependencyConfig.Resolve<IMembershipManager>();
            var identityManager = DependencyConfig.Resolve<IIdentityManager>();
            // Declared dynamic so the different result types returned below can share one
            // variable, with Result and Count resolved at run time.
            dynamic users = new List<System.Dynamic.ExpandoObject> { };
            foreach (var column in Recipients)
            {
                if (!string.IsNullOrEmpty(column))
                {
                    long roleid = Convert.ToInt64(column);
                    // Role id 1 calls GetUserRolesAsync with no role filter, so its users come
                    // from that unfiltered call instead of a lookup by this id.
                    if (roleid == 1)
                    {
                        users = await identityManager.GetUserRolesAsync(srequest);
                    }
                    else
                    {
                        users = await identityManager.GetUserRolesByRoleIdAsync(srequest, roleid);
                    }
                    // Users are not deduplicated, so a user holding two of the selected roles
                    // yields two Recipient entries.
                    if (users.Result != null && users.Result.Count > 0)
                    {
                        foreach (var user in users.Result)
                        {
                            // One membership lookup per user. Users whose lookup returns a null
                            // Result are left out.
                            var userInfo = await membershipManager.GetUserAsync(srequest, user.UserId);
                            if (userInfo.Result != null)
                            {
                                var exPhoneNumber = userInfo.Result.PhoneNumber.ToString();
                                exRecipients.Add(new Recipient()
                                {
                                    MessageId = 0,
                                    RecipientStatus = RecipientStatus.Open,
                                    RecipientType = RecipientType.To,
                                    ToUserId = userInfo.Result.UserId,
                                    ToEllanoId = userInfo.Result.EllanoId,
                                    PhoneNumber = exPhoneNumber

                                });
                            }

                        }
                    }
                }
            }
            return exRecipients;
        }

        public async Task<string> ExportReceipientsAsync(SelectRequest srequest, string Recipients)
        {
            string recipients = "";
            var identityManager = DependencyConfig.Resolve<IIdentityManager>();
            // Input such as "|3|5" splits to "", "3", "5". The leading empty element is skipped by
            // the check below.
            string[] RecipientsArray = Recipients.Split('|');
            List<string> InternalRoles = new List<string>();
            foreach (var recolumn in RecipientsArray)
            {
               
                if (!string.IsNullOrEmpty(recolumn))
                {
                    long roleid = Convert.ToInt64(recolumn);
                    var rolesinfo = await identityManager.GetRoleAsync(srequest, roleid);
                    if(rolesinfo.Result != null)
                    {
                        // Enum.Parse accepts the numeric id string. A value not defined in
                        // InternalRole still parses, and its ToString is then the number itself.
                        InternalRole InternalRoleName = (InternalRole)Enum.Parse(typeof(InternalRole), rolesinfo.Result.InternalRoleId.ToString());
                        InternalRoles.Add(InternalRoleName.ToString());
                    }
                }
            }
            // Distinct keeps first-seen order. If roles 3 and 5 share an internal role, only one
            // name is emitted.
            IEnumerable<string> DistinctInternalRoles = InternalRoles.Distinct();
            foreach (var IntenalRole in DistinctInternalRoles)
            {
                // Every name is prefixed with "|", giving "|A|B", or "" when nothing matched. This
                // is the format ImportReceipientsAsync splits on.
                recipients += "|" + IntenalRole;
            }
            return recipients;
        }


        public async Task<string> ImportReceipientsAsync(SelectRequest srequest, string Recipients)
        {
            string recipients = "";
           
            var identityManager = DependencyConfig.Resolve<IIdentityManager>();
            string[] RecipientsArray = Recipients.Split('|');
            
            foreach (var recolumn in RecipientsArray)
            {
             
                // Entries equal to the literal "System.Object" are skipped along with empty ones.
                if (!string.IsNullOrEmpty(recolumn) && recolumn!="System.Object")
                {
                    // A name that is not an InternalRole member makes Enum.Parse throw an
                    // ArgumentException. The enum value is then passed as the internal role id.
                    InternalRole InternalRoleName = (InternalRole)Enum.Parse(typeof(InternalRole), recolumn);
                    var rolesinfo = await identityManager.GetRolesByInternalRoleAsync(srequest,(long)InternalRoleName);
                    if (rolesinfo.Result.Count > 0)
                    {
                        foreach (var role in rolesinfo.Result)
                        {
                            // Each matching role is appended, so one name shared by roles 4 and 9
                            // becomes "|4|9".
                            recipients += "|" + role.RoleId.ToString();
                        }
                    }
                }
            }
            return recipients;
        }


    }
}
