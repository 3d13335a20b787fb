using System.Collections.Generic;
using Ellano.Platform.Data;

namespace TelroNex.Chats.Requests
{
    /// <summary>
    /// A chat group to save with its members (ChatManager.SaveChatGroupAsync). A private group is
    /// the chat of Recipient1 and Recipient2.
    /// </summary>
    public class ChatGroup : BaseRequest
    {
        #region Public Properties
        public long ChatGroupId { get; set; }
        public string GroupName { get; set; }
        public bool IsPrivate { get; set; }
        public long Recipient1 { get; set; }
        public long Recipient2 { get; set; }
        public string PhotoUrl { get; set; }
        public string LastMessage { get; set; }
        public string MessageLastUpdatedDate { get; set; }
        public List<ChatRecipient> Users { get; set; }
        #endregion
    }
}
