namespace TelroNex.Chats.Packets
{
    /// <summary>
    /// Audio/video call request (ChatHub.EnableVedio, EnableAudio): a chat group, or one user when
    /// ChatGroupId is 0.
    /// </summary>
    public class Conference
    {
        public string SessionId { get; set; }
        public long ChatGroupId { get; set; }
        public long FromUserId { get; set; }
        public string FromUserName { get; set; }
        public long ToUserId { get; set; }
        public string ToUserName { get; set; }
    }
}
