namespace TelroNex.Chats.Enums
{
    /// <summary>
    /// Kind of a message in a chat group. Only normal messages are saved, delivered and counted;
    /// the others are group notices the clients send with other values.
    /// </summary>
    public enum GroupMessageType
    {
        NormalMessage = 0
    }
}
