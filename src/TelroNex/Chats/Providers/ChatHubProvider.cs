using System.Collections.Generic;
using Ellano.Dependency;
using TelroNex.Chats.Hubs;

namespace TelroNex.Chats.Providers
{
    /// <summary>
    /// Maps ChatHub at /chathub, the path ChatsController and ChatManager connect to
    /// (setting currenturl + "chathub").
    /// </summary>
    public class ChatHubProvider : IHubProvider
    {
        public List<HubPattern> Map()
        {
            return new List<HubPattern>
            {
                new HubPattern{ Pattern="/chathub",Hub=typeof(ChatHub)}
            };
        }
    }
}
