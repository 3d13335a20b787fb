/*
 * Maps rows of the users table to chat contacts. GetQuery picks the user columns and aliases them
 * to match the property names (userid as contactid, username as contactname, emailaddress as
 * emailid, loginenabled as isloginenabled). GetDefaultSort orders the result by contact name.
 */
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace TelroNex.Chats.Infos
{
    /// <summary>
    /// A person one can chat with: a user of the tenant, plus the state of the chat with them
    /// that ChatsController fills in for the chat list.
    /// </summary>
    public class ChatContact : BaseInfo, IInfo
    {
        #region Declarations

        public long ContactId { get; set; }
        public string ContactName { get; set; }
        public string PhotoUrl { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailId { get; set; }
        /// <summary>
        /// IsOnline, IsPrivate, IsRestrictedUser and every field from ChatGroupId down have no
        /// column in GetQuery, so a row read through that query does not set them.
        /// </summary>
        public bool IsOnline { get; set; }
        public bool IsPrivate { get; set; }
        public bool IsRestrictedUser { get; set; }
        public bool IsLoginEnabled { get; set; }
        public long ChatGroupId { get; set; }
        public string GroupName { get; set; }
        public string LastMessage { get; set; }
        public string LastSeen { get; set; }
        public bool IsBlock { get; set; }
        public bool IsMute { get; set; }
        public string DraftMessage { get; set; }
        public string MessageLastUpdatedDate { get; set; }
        public int UnReadMessagesCount { get; set; }

        #endregion
        #region IInfo Implementation

        public string __TableName
        {
            get
            {
                return "ellanocmn_users";
            }
        }

        public override Select GetQuery()
        {
            // versionguid, statusid and tenantid have no matching property in this class and are
            // selected without an alias.
            string[] columns = { "ellanocmn_users.userid as contactid",
                                "ellanocmn_users.username as contactname",
                                "ellanocmn_users.photourl",
                                "ellanocmn_users.phonenumber",
                                "ellanocmn_users.emailaddress as emailid",
                                "ellanocmn_users.loginenabled as isloginenabled",
                                "ellanocmn_users.versionguid",
                                "ellanocmn_users.statusid",
                                "ellanocmn_users.tenantid"
            };
            return new Select("ellanocmn_users").Columns(columns);
        }

        public SortList GetDefaultSort()
        {
            var sort = new SortList();
            // The sort names the property ContactName, which GetQuery supplies through its
            // contactname alias, so the property and the alias have to change together.
            sort.Add(new Sort(nameof(ContactName)));
            return sort;
        }

        #endregion
    }
}
