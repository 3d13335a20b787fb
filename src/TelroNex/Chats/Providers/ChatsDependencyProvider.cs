using Ellano.Dependency;
using TelroNex.Chats.Managers;

namespace TelroNex.Chats.Providers
{
    /// <summary>
    /// Registers the chat manager so ChatsController resolves it by IChatManager.
    /// </summary>
    public class ChatsDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IChatManager, ChatManager>();
        }
    }
}
