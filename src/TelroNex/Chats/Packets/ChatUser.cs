namespace TelroNex.Chats.Packets
{
    /// <summary>
    /// One SignalR connection of a user, kept in memory by ChatHub.
    /// </summary>
    public class ChatUser
    {
        public string ConnectionId { get; set; }
        public string UserName { get; set; }
        public string EllanoId { get; set; }
        public long UserId { get; set; }
        public string SessionId { get; set; }
        public long TenantId { get; set; }
        public long ActiveChatGroupId { get; set; }
    }
}
