/*
 * Mirrors ChatEntity field for field as the read model of a chat message. It declares the same
 * table and key column, so queries through it return the rows ChatEntity writes. Its Property enum
 * supplies the field names for filters, and its default sort puts the newest messages first.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using TelroNex.Chats.Enums;

namespace TelroNex.Chats.Infos
{
    /// <summary>
    /// Read model of a chat message, read from the document store collection ChatEntity writes.
    /// </summary>
    public class Chat : NBaseInfo, IInfo
    {
        #region Declarations

        /// <summary>
        /// Field names used in filters; each matches a ChatEntity property.
        /// </summary>
        public enum Property
        {
            /// <summary>
            /// Filters are built from these names through ToString(), so each must keep the exact
            /// spelling of its ChatEntity property.
            /// </summary>
            ChatId,
            ChatGroupId,
            FromUserId,
            MessageType,
            GroupMessageType,
            MessageDeliveredDate,
            MessageReadDate
        }

        public string ChatId { get; set; }
        public long ChatGroupId { get; set; }
        public long FromUserId { get; set; }
        public string FromUserName { get; set; }
        public long ToUserId { get; set; }
        public string Message { get; set; }
        public string LastSeen { get; set; }
        public int MessageStatusId { get; set; }
        public string MessageDeliveredDate { get; set; }
        public string MessageReadDate { get; set; }
        public DateTime MessageSentDate { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string CommentChatId { get; set; }
        public string QuotedMessage { get; set; }
        public string TempId { get; set; }
        public int MessageType { get; set; }
        public string Users { get; set; }
        public string RecievedUsers { get; set; }
        public string ReadUsers { get; set; }
        public string ClearChatFor { get; set; }
        public bool IsDelete { get; set; }
        public bool IsEdit { get; set; }
        public string DeliveredBy { get; set; }
        public string ReadBy { get; set; }
        /// <summary>
        /// Uses the same enum as ChatEntity, so the stored value maps back unchanged.
        /// </summary>
        public GroupMessageType GroupMessageType { get; set; }
        public string BlockedContacts { get; set; }
        public string IsStared { get; set; }

        #endregion
        #region IInfo Implementation

        /// <summary>
        /// Overrides the base table and key so the read side queries the same collection and key as
        /// ChatEntity.
        /// </summary>
        public override string __TableName { get { return "Ellanonotify_Chats"; } }
        public override string __PkColumn { get { return "ChatId"; } }

        /// <summary>
        /// Builds a new list on each call, so a caller can add sorts to it without affecting
        /// others. With no other sort, a message sent at 10:05 comes before one sent at 10:00.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            list.Add(new Sort(nameof(MessageSentDate), SortOrder.Descending));
            return list;
        }

        #endregion
    }
}
