/*
 * Declares the chat operations ChatManager provides, grouped into chat groups, messages, and
 * recipients and contacts. Every member except InfoToPacketsAsync returns a Task. Reads mostly
 * take a SelectRequest and return a SelectResponse, a DataTable or plain values. Writes take an
 * ActionRequest and return an ActionResponse, typed by the read model they touch.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using TelroNex.Chats.Infos;
using TelroNex.Chats.Packets;

namespace TelroNex.Chats.Managers
{
    /// <summary>
    /// Specifies the ChatManager Interface: the members ChatsController and ChatHub call.
    /// </summary>
    public interface IChatManager : IManager
    {
        #region Chat groups
        /// <summary>
        /// Takes the request model Requests.ChatGroup, which carries the member list, and answers
        /// with the Infos.ChatGroup read model. The two types share a name, so the request type is
        /// qualified relative to the enclosing TelroNex.Chats namespace, while the plain name
        /// resolves through the Infos using.
        /// </summary>
        Task<ActionResponse<ChatGroup>> SaveChatGroupAsync(ActionRequest request, Requests.ChatGroup obj);
        Task<SelectResponse<ChatGroup>> GetChatGroupAsync(SelectRequest request, long ChatGroupId);
        /// <summary>
        /// This overload finds a group by its two recipients, the private flag and the group name
        /// instead of by id.
        /// </summary>
        Task<SelectResponse<ChatGroup>> GetChatGroupAsync(SelectRequest request, long Recipient1, long Recipient2, bool isprivate, string groupname);
        /// <summary>
        /// Returns a raw DataTable rather than typed read models, so callers read its columns by
        /// name.
        /// </summary>
        Task<DataTable> GetChatGroupsAsync(SelectRequest request, long contactid);
        Task<ActionResponse<ChatGroup>> ChangeGroupNameAsync(ActionRequest request, long chatGroupId, string groupName);
        Task<ActionResponse<ChatGroup>> ChangeProfileImageAsync(ActionRequest request, long chatGroupId, string photoUrl);
        #endregion

        #region Messages
        /// <summary>
        /// Takes the message to write as Requests.Chat and returns the Infos.Chat read model, with
        /// the same name resolution as for ChatGroup.
        /// </summary>
        Task<ActionResponse<Chat>> SaveChatAsync(ActionRequest request, Requests.Chat obj);
        Task<SelectResponse<List<Chat>>> GetChatsByGroupIdAsync(SelectRequest request, long chatGroupid);
        /// <summary>
        /// This overload also returns a DataTable; the one below with a group id and sender returns
        /// typed Chat models.
        /// </summary>
        Task<DataTable> GetChatsAsync(SelectRequest request);
        Task<SelectResponse<List<Chat>>> GetChatsAsync(SelectRequest request, long chatGroupid, long fromUserId);
        Task<SelectResponse<List<Conversation>>> GetConversationAsync(SelectRequest request, string ChatId);
        Task<SelectResponse<List<Chat>>> GetMediaAsync(SelectRequest request, long chatgroupId);
        Task<string> GetMessageLastUpdatedDateAsync(SelectRequest srequest, long chatgroupid);
        Task<int> GetChatUnreadCountAsync(SelectRequest sRequest);
        Task<SelectResponse<Chat>> messageinfoAsync(SelectRequest request, string chatid);
        /// <summary>
        /// Turns a stored Chat into the MessageDetails packet passed through ChatHub. Unlike the
        /// other members, it returns the result directly rather than a Task.
        /// </summary>
        MessageDetails InfoToPacketsAsync(Chat chatInfo);
        /// <summary>
        /// recipients is a list of loosely typed dictionaries; this signature does not fix the keys
        /// each one must hold.
        /// </summary>
        Task<ActionResponse<List<ChatContact>>> MultipleForwardAsync(ActionRequest request, List<Dictionary<string, object>> recipients, List<string> messages);
        Task<ActionResponse<Chat>> StarMessageAsync(ActionRequest request, string chatId, long currentUser);
        Task<ActionResponse<Chat>> DeleteMessageAsync(ActionRequest request, string chatId, long fromUserId);
        Task<ActionResponse<Chat>> DeleteForEveryOneAsync(ActionRequest request, string chatId);
        Task<ActionResponse<Chat>> EditMessageAsync(ActionRequest request, string chatId, string message);
        Task<ActionResponse<Chat>> ClearChatAsync(ActionRequest request, long chatGroupId, long fromUserId);
        Task<ActionResponse> ReadAllGroupMessagesAsync(ActionRequest request, long chatGroupId);
        Task<ActionResponse> UpdateAllMessagesAsync(ActionRequest request);
        #endregion

        #region Recipients and contacts
        Task<SelectResponse<List<ChatRecipient>>> GetChatRecipientsbyChatGroupIdAsync(SelectRequest request, long ChatGroupId);
        Task<SelectResponse<ChatRecipient>> GetChatRecipientAsync(SelectRequest request, long chatGroupid, long recipientId);
        Task<List<long>> GetToRecipientsAsync(SelectRequest srequest, long chatGroupId, long fromUserId);
        Task<ActionResponse<ChatRecipient>> MuteNotificationAsync(ActionRequest actionRequest, long chatGroupId);
        Task<ActionResponse<ChatRecipient>> BlockUserOrUnblockAsync(ActionRequest arequest, long chatrecipientid);
        Task<ActionResponse<ChatRecipient>> draftMessageAsync(ActionRequest request, string message, long chatgroupid);
        Task<ActionResponse> UpdateAdminStatusAsync(ActionRequest request, long chatGroupId, long recipientId, bool isadmin);
        Task<ActionResponse> UpdateLastSeenByRecipientIdAsync(ActionRequest arequest, long recipientid);
        Task<List<long>> OnlineStatusAsync(SelectRequest request);
        /// <summary>
        /// Like InfoToPacketsAsync, this member takes no request object; it names the user by
        /// ellanoId and userId directly.
        /// </summary>
        Task<SelectResponse> UpdateContactStatusAsync(string ellanoId, long userId, bool isOnline);
        Task<SelectResponse<List<ChatContact>>> GetContactsAsync(SelectRequest request);
        Task<SelectResponse<List<ChatContact>>> GetChatContactsAsync(SelectRequest request);
        #endregion
    }
}
