/*
 * Holds one chat message record with no logic of its own. Its key column "ChatId" and table
 * "Ellanonotify_Chats" are the same names the Chat read model declares, so messages written
 * through this class are the ones Chat reads back.
 */
using System;
using Ellano.Platform.Data;
using TelroNex.Chats.Enums;

namespace TelroNex.Chats.Entities
{
    /// <summary>
    /// One chat message, kept in the tenant's document store (ChatManager saves it through
    /// _nsRepository). The key is the generated ChatId; the receipt, clear, block and star fields
    /// hold user ids joined by "|" or ",".
    /// </summary>
    public class ChatEntity : BaseEntity, IEntity<string>
    {
        #region Properties
        /// <summary>
        /// __Id is a separate property from ChatId, while __PkColumn names "ChatId" as the key
        /// column.
        /// </summary>
        public string __Id { get; set; }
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
        /// <summary>
        /// MessageSentDate is the only DateTime field; the delivered and read dates are kept as
        /// text.
        /// </summary>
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
        /// Typed by the GroupMessageType enum, whose only named value is NormalMessage = 0.
        /// </summary>
        public GroupMessageType GroupMessageType { get; set; }
        public string BlockedContacts { get; set; }
        public string IsStared { get; set; }
        #endregion
        #region Base Methods
        /// <summary>
        /// Must stay "ChatId" and "Ellanonotify_Chats" to match Chat.__PkColumn and
        /// Chat.__TableName.
        /// </summary>
        public string __PkColumn { get { return "ChatId"; } }
        public string __TableName { get { return "Ellanonotify_Chats"; } }
        #endregion
    }
}
