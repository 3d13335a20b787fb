/*
 * Reads chat group members together with their group's name and the member's user name. GetQuery
 * selects the member columns, adds groupname through an inner join to the chat groups table, and
 * adds username as contactname through a left outer join to users. Rows are sorted by
 * ChatRecipientId by default.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace TelroNex.Chats.Infos
{
    /// <summary>
    /// Read model of a chat group member, joined with its group (GroupName) and its user
    /// (ContactName).
    /// </summary>
    public class ChatRecipient : BaseInfo, IInfo
    {
        #region Declarations

        /// <summary>
        /// Property names used for filtering; each matches a column alias in GetQuery.
        /// </summary>
        public enum Property
        {
            ChatRecipientId,
            ChatGroupId,
            RecipientId,
            CreatedBy
        }

        public long ChatRecipientId { get; set; }
        public long ChatGroupId { get; set; }
        public long RecipientId { get; set; }
        public string LastSeen { get; set; }
        public bool IsAdmin { get; set; }
        /// <summary>
        /// No column named userstatusid is selected in GetQuery, so its rows don't set
        /// UserStatusId. The selected statusid does not match this name.
        /// </summary>
        public int UserStatusId { get; set; }
        public string LastMessage { get; set; }
        public bool IsMute { get; set; }
        public string DraftMessage { get; set; }
        public bool IsBlock { get; set; }
        public string GroupName { get; set; }
        public string ContactName { get; set; }

        #endregion
        #region IInfo Implementation

        public string __TableName
        {
            get
            {
                return "Ellanonotify_ChatRecipients";
            }
        }

        public override Select GetQuery()
        {
            // chatgroupid exists in both the members table and the groups table, as the join
            // condition shows. Each column is therefore qualified with its table to keep the
            // select unambiguous once the joins are added.
            string[] columns = { "ellanonotify_chatrecipients.chatrecipientid",
                                "ellanonotify_chatrecipients.chatgroupid",
                                "ellanonotify_chatrecipients.recipientid",
                                "ellanonotify_chatrecipients.lastseen",
                                "ellanonotify_chatrecipients.isadmin",
                                "ellanonotify_chatrecipients.lastmessage",
                                "ellanonotify_chatrecipients.ismute",
                                "ellanonotify_chatrecipients.draftmessage",
                                "ellanonotify_chatrecipients.isblock",
                                "ellanonotify_chatrecipients.createdby",
                                "ellanonotify_chatrecipients.createddate",
                                "ellanonotify_chatrecipients.lastupdateddate",
                                "ellanonotify_chatrecipients.statusid",
                                "ellanonotify_chatrecipients.versionguid",
                                "ellanonotify_chatrecipients.tenantid",
                                "ellanonotify_chatgroups.groupname",
                                "ellanocmn_users.username as contactname"
            };
            // The inner join drops any member whose chatgroupid has no row in the chat groups
            // table. The left outer join keeps members with no matching user; for those members
            // contactname is null.
            return new Select("ellanonotify_chatrecipients")
                .Columns(columns)
                .InnerJoin("ellanonotify_chatgroups", Exp.EqColumns("ellanonotify_chatgroups.chatgroupid", "ellanonotify_chatrecipients.chatgroupid"))
                .LeftOuterJoin("ellanocmn_users", Exp.EqColumns("ellanocmn_users.userid", "ellanonotify_chatrecipients.recipientid"));
        }

        public SortList GetDefaultSort()
        {
            var sort = new SortList();
            sort.Add(new Sort(nameof(ChatRecipientId)));
            return sort;
        }

        #endregion
    }
}
