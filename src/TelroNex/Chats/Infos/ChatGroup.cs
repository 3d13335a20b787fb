/*
 * Maps rows of the chat groups table to ChatGroup and sorts them by ChatGroupId by default.
 * GetQuery is not overridden here, so the query comes from BaseInfo.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace TelroNex.Chats.Infos
{
    /// <summary>
    /// Read model of a chat group row.
    /// </summary>
    public class ChatGroup : BaseInfo, IInfo
    {
        #region Declarations

        /// <summary>
        /// Property names used for filtering; each matches a column of the table.
        /// </summary>
        public enum Property
        {
            ChatGroupId,
            GroupName,
            IsPrivate,
            Recipient1,
            Recipient2
        }

        public long ChatGroupId { get; set; }
        public string GroupName { get; set; }
        public bool IsPrivate { get; set; }
        public long Recipient1 { get; set; }
        public long Recipient2 { get; set; }
        /// <summary>
        /// PhotoUrl, LastMessage and MessageLastUpdatedDate have no entry in Property, so they
        /// can't be named as filters through it.
        /// </summary>
        public string PhotoUrl { get; set; }
        public string LastMessage { get; set; }
        public string MessageLastUpdatedDate { get; set; }

        #endregion
        #region IInfo Implementation

        public string __TableName
        {
            get
            {
                return "Ellanonotify_ChatGroups";
            }
        }

        public SortList GetDefaultSort()
        {
            var sort = new SortList();
            sort.Add(new Sort(nameof(ChatGroupId)));
            return sort;
        }

        #endregion
    }
}
