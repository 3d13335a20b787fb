using Ellano.Platform.Data;

namespace TelroNex.Chats.Requests
{
    /// <summary>
    /// A member of a chat group (ChatManager.SaveChatRecipientAsync), with that member's own
    /// last message, draft, mute and block state.
    /// </summary>
    public class ChatRecipient : BaseRequest
    {
        #region Public Properties
        public long ChatRecipientId { get; set; }
        public long ChatGroupId { get; set; }
        public long RecipientId { get; set; }
        public string LastSeen { get; set; }
        public bool IsAdmin { get; set; }
        public int UserStatusId { get; set; }
        public string Lastmessage { get; set; }
        public bool IsMute { get; set; }
        public string DraftMessage { get; set; }
        public bool IsBlock { get; set; }
        #endregion
    }
}
