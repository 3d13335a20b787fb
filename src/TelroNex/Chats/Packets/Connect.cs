namespace TelroNex.Chats.Packets
{
    /// <summary>
    /// Sent by a client to ChatHub.UserConnected and UpdateActiveChatGroup; SessionId is the
    /// login session the hub finds the identity by.
    /// </summary>
    public class Connect
    {
        public string SessionId { get; set; }
        public string UserName { get; set; }
        public long UserId { get; set; }
        public string EllanoId { get; set; }
        public long TenantId { get; set; }
        public long ActiveChatGroupId { get; set; }
        public bool IsReconnect { get; set; }
    }
}
