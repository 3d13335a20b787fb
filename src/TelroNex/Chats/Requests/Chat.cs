/*
 * Holds a message to be saved, inheriting from BaseRequest with no logic of its own. It has the
 * same message, attachment, receipt and state fields as MessageDetails, without SessionId,
 * StatusId, IsPrivate, ToUserPhotoUrl and GroupName.
 */
using System;
using Ellano.Platform.Data;
using TelroNex.Chats.Enums;

namespace TelroNex.Chats.Requests
{
    /// <summary>
    /// A message to save (ChatManager.SaveChatAsync). ChatId is empty for a new message; a
    /// ChatGroupId of 0 makes the private group of FromUserId and ToUserId.
    /// </summary>
    public class Chat : BaseRequest
    {
        #region Public Properties
        public string ChatId { get; set; }
        public long ChatGroupId { get; set; }
        public long FromUserId { get; set; }
        public string FromUserName { get; set; }
        public long ToUserId { get; set; }
        /// <summary>
        /// As in MessageDetails, CreatedDate and MessageSentDate are DateTime values, while
        /// MessageDeliveredDate and MessageReadDate are strings.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public long CreatedBy { get; set; }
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
        public GroupMessageType GroupMessageType { get; set; }
        #endregion
    }
}
