namespace TelroNex.Chats.Packets
{
    /// <summary>
    /// Typing signal (ChatHub.UserTyping, OpenVideo); passed on to the other members as sent.
    /// </summary>
    public class Typing
    {
        public string SessionId { get; set; }
        public long ChatGroupId { get; set; }
        public long FromUserId { get; set; }
        public long ToUserId { get; set; }
    }
}
