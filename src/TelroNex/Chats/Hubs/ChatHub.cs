/*
 * A SignalR hub that keeps one static, process-wide list of connected chat users and uses it to
 * route real-time chat and call events to the right connection ids. A client registers by invoking
 * UserConnected, which checks its session and adds an entry. OnDisconnectedAsync and
 * UserDisconnected remove entries, and when a user has no entries left they broadcast offline
 * status and record last seen. Most message methods ask the chat manager for a chat group's
 * recipients and join those user ids with the connected list to get target connections.
 * SendPrivateMessage chains UpdateDeliveryStatus and UpdateReadStatus before saving a normal
 * message. The call methods build a conference, create it through the call manager and notify each
 * connected participant.
 */
using Microsoft.AspNetCore.SignalR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelroNex.Calls.Managers;
using CallManager = Ellano.Platform.Communications.Managers.CallManager;
using TelroNex.Chats.Enums;
using TelroNex.Chats.Infos;
using TelroNex.Chats.Managers;
using TelroNex.Chats.Packets;
using TelroNex.Chats.Requests;
using Ellano.Core.Helpers.Conference;
using Ellano.Core.Helpers.Conference.Enums;
using Ellano.Core.Helpers.Conference.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Membership;
using Ellano.Security.Principal;

namespace TelroNex.Chats.Hubs
{
    using System.Threading;
    using TelroNex.Chats.Requests;

    /// <summary>
    /// Chat Hub
    /// </summary>
    public class ChatHub : Hub
    {
        #region Private Members

        /// <summary>
        /// Shared by every hub instance, because SignalR creates a new hub object per invocation;
        /// it is created on first use by GetChatManager.
        /// </summary>
        private static IChatManager _chatManager = null;

        /// <summary>
        /// Shared call manager, created on first use by GetCallManager; the alias above makes it
        /// the Ellano.Platform.Communications type.
        /// </summary>
        private static ICallManager _callManager = null;

        /// <summary>
        /// One entry per SignalR connection; a user with several open connections has several
        /// entries with the same UserId, and most lookups either join over all of them or take only
        /// the first match.
        /// </summary>
        private static List<ChatUser> ConnectedUsers = new List<ChatUser>();

        /// <summary>
        /// Monitor object held by AddConnection, OnDisconnectedAsync and UserDisconnected while
        /// they change ConnectedUsers.
        /// </summary>
        private static object _lock = new object();

        #endregion

        #region Constructor

        public ChatHub()
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the chat manager on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        private static IChatManager GetChatManager()
        {
            if (_chatManager == null)
            {
                _chatManager = new ChatManager();
            }
            return _chatManager;
        }

        /// <summary>
        /// Same lazy pattern as GetChatManager, producing the aliased platform CallManager.
        /// </summary>
        private static ICallManager GetCallManager()
        {
            if (_callManager == null)
            {
                _callManager = new CallManager();
            }

            return _callManager;
        }

        #endregion

        #region OverridMethods

        /// <summary>
        /// Chat hub override
        /// to hanlde user connected event
        /// </summary>
        public override Task OnConnectedAsync()
        {
            // Nothing is registered here; a connection is tracked only after the client separately
            // invokes UserConnected.
            return base.OnConnectedAsync();

        }

        /// <summary>
        /// Removes the closing connection's entry, then calls UserDisconnected only if the entry's
        /// session no longer resolves to an identity; while the session is still registered, no
        /// offline broadcast or last-seen update happens from this path.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception stopCalled)
        {
           

            lock (_lock)
            {
                var chatUser = ConnectedUsers.FirstOrDefault(x => x.ConnectionId == Context.ConnectionId);
                if (chatUser != null)
                {
                    ConnectedUsers.Remove(chatUser);
                    // GetIdentity returns null once the session is no longer in the registry,
                    // which is the case that triggers the offline handling below.
                    var request = new ActionRequest { Identity = GetIdentity(chatUser.SessionId) };
                    if (request.Identity == null)
                    {
                        // The entry is already gone, so UserDisconnected finds no entry for this
                        // connection, skips its ownership check and goes straight to counting the
                        // user's remaining connections; re-entering the same lock on this thread
                        // is allowed by Monitor.
                        UserDisconnected(chatUser.ConnectionId, chatUser.UserId, chatUser.TenantId);
                    }
                }
            }
        }

        #endregion OverridMethods

        #region Public Methods
        /// <summary>
        /// Removes a connection and, if it was the user's last one, marks the user offline. The
        /// entry is removed only when it belongs to the given user and tenant. Example: user 7
        /// holds connections A and B; disconnecting A leaves one entry for 7, so nothing is
        /// broadcast, while disconnecting B afterwards finds zero entries and sends offline status.
        /// </summary>
        public void UserDisconnected(string connectionId, long UserId, long TenantId)
        {
            ActionRequest request = new ActionRequest();
            // Placeholder identity; its TenantId and UserId are filled in below only when the user
            // has no connections left.
            request.Identity = new AppIdentity("", 0);
            lock (_lock)
            {
                var chatUser = ConnectedUsers.FirstOrDefault(x => x.ConnectionId == connectionId);
                // A connection id that is tracked under a different user or tenant is left
                // untouched and nothing else happens.
                if (chatUser != null && (chatUser.UserId != UserId || chatUser.TenantId != TenantId))
                {
                    return;
                }
                if (chatUser != null)
                {
                    ConnectedUsers.Remove(chatUser);
                }
                // Counts remaining entries by UserId alone, across all tenants.
                if (ConnectedUsers.Where(u => u.UserId == UserId).Count() == 0)
                {
                    request.Identity.TenantId = TenantId;
                    request.Identity.UserId = UserId;
                    // Sends false to the user's connected contacts; false also skips the
                    // delivered-status update inside UpdateOnlineStatus.
                    UpdateOnlineStatus(request, false, UserId);

                    //update last seen when user offline
                    GetChatManager().UpdateLastSeenByRecipientIdAsync(request, UserId);
                }
            }
        }

        /// <summary>
        /// user connected event method
        /// </summary>
        /// <param name="packet"></param>
        public void UserConnected(Connect packet)
        {
            // Registers the caller only when its session resolves to an identity whose UserId
            // equals the packet's UserId; otherwise the call returns without tracking the
            // connection.
            var request = new ActionRequest { Identity = GetIdentity(packet.SessionId) };
            if (request.Identity == null || request.Identity.UserId != packet.UserId)
            {
                return;
            }
            // AddConnection stores the current Context.ConnectionId with the packet's fields,
            // including the chat group the client currently has open.
            AddConnection(packet.UserName, packet.UserId, packet.EllanoId, packet.SessionId, packet.TenantId, packet.ActiveChatGroupId);

            //Update all messages deliver status to delivered if user is online
            if (!packet.IsReconnect)
            {
                // A reconnecting client is tracked again but does not repeat the delivered-status
                // update or the online broadcast.
                UpdateOnlineStatus(request, true, packet.UserId);
            }
        }

        /// <summary>
        /// Sends the parameterless updatechatcount event to every tracked connection of the user;
        /// nothing is sent when the user has no entries.
        /// </summary>
        public void updatechatcount(long userid)
        {
            var connectedusers = ConnectedUsers.Where(x => x.UserId == userid)
                                .Select(x => x.ConnectionId).ToList();
            if (connectedusers != null && connectedusers.Count > 0)
            {
                Clients.Clients(connectedusers).SendAsync(ClientMethods.updatechatcount.ToString());
            }
        }

        /// <summary>
        /// Update onlinestatus to all contacts connected to this user
        /// </summary>
        /// <param name="request"></param>
        /// <param name="onlinestatus"></param>
        public void UpdateOnlineStatus(ActionRequest request, bool onlinestatus, long userid)
        {
            // The select request carries the same identity and is used for the contact lookup
            // below.
            var srequest = SelectRequest.FromRequest(request);

            if (onlinestatus)
            {
                // Only when going online, all of this user's pending messages are updated through
                // the manager, waited on synchronously before contacts are looked up.
                var result = GetChatManager().UpdateAllMessagesAsync(request).GetAwaiter().GetResult();
            }

            // The manager returns contact user ids; joining them with ConnectedUsers yields every
            // connection of each online contact. Example: contacts [3,5] and entries {3:A, 3:B,
            // 9:C} give [A,B].
            List<long> conUsers = GetChatManager().OnlineStatusAsync(srequest).GetAwaiter().GetResult();
            var connections = ConnectedUsers.Join(conUsers, connection => connection.UserId, user => user, (connection, user) => connection.ConnectionId).ToList();
            if (connections != null  & connections.Count > 0)
            {
                // Each target client receives the changed user's id and the new online flag.
                Clients.Clients(connections).SendAsync(ClientMethods.onlinestatus.ToString(), userid, onlinestatus);
            }
            
        }

        /// <summary>
        /// Works in the opposite direction to UpdateOnlineStatus: tells one user which of the
        /// session's contacts are currently connected.
        /// </summary>
        public void updateotherstatus(string sessionid,long userid)
        {
            var request = new SelectRequest(null) { Identity = GetIdentity(sessionid) };
            var users = GetChatManager().OnlineStatusAsync(request).GetAwaiter().GetResult();
            // The join yields one id per matching connection, so a contact with two connections
            // appears twice in the list sent to the client.
            var onlineusers =  ConnectedUsers.Join(users, connection => connection.UserId, user => user, (connection, user) => connection.UserId).ToList();
            var connections = ConnectedUsers.Where(u => u.UserId == userid)
                                           .Select(x => x.ConnectionId).ToList();

            // Sent only if the target user has at least one tracked connection.
            if (connections.Count > 0)
            {
                Clients.Clients(connections).SendAsync(ClientMethods.updatedstatus.ToString(), onlineusers);
            }

        }

        /// <summary>
        /// Send typing to the recipient
        /// </summary>
        /// <param name="packet"></param>
        public void UserTyping(Typing packet)
        {
            // Forwards a typing packet to the group's recipients, skipping recipients marked
            // IsBlock and the sender; the group lookup is waited on synchronously.
            var request = new SelectRequest(null) { Identity = GetIdentity(packet.SessionId) };
            var chatrecipientsinfo = GetChatManager().GetChatRecipientsbyChatGroupIdAsync(request, packet.ChatGroupId).GetAwaiter().GetResult();
            if (chatrecipientsinfo.Result.Count > 0)
            {
                var recipients = chatrecipientsinfo.Result.Where(x => x.IsBlock == false).ToList();
                foreach (var recipient in recipients)
                {
                    // The sender check filters on the recipient, so the sender's own connections
                    // are never chosen; FirstOrDefault means only one connection per recipient
                    // receives the event.
                    string connection = ConnectedUsers.Where(u => u.UserId == recipient.RecipientId && recipient.RecipientId != packet.FromUserId).Select(u => u.ConnectionId).FirstOrDefault();

                    if (!string.IsNullOrEmpty(connection))
                    {
                        Clients.Clients(connection).SendAsync(ClientMethods.onUserTyping.ToString(), packet);
                    }
                }
            }
        }

        /// <summary>
        /// Update Delivery status for users
        /// </summary>
        /// <param name="packet"></param>
        public async Task<Chat> UpdateDeliveryStatus(MessageDetails packet)
        {
            // Works out whether a normal message reached every recipient. The packet is copied
            // into a Chat; other group message types are returned at once without any lookup. For
            // a normal message the connected recipients become a pipe-joined id list, and when
            // none is missing the delivered date is set and the sender's connections are told.
            // SendPrivateMessage calls this first and saves the Chat it returns.
            var request = new ActionRequest
            { 
                Identity = GetIdentity(packet.SessionId) 
            };
            var srequest = SelectRequest.FromRequest(request);

            // The packet's own MessageDeliveredDate is not among the copied fields; the delivered
            // date is set further down, from the connection check.
            var chatobj = new Chat();
            chatobj.ChatId = packet.ChatId;
            chatobj.ChatGroupId = packet.ChatGroupId;
            chatobj.FromUserId = packet.FromUserId;
            chatobj.FromUserName = packet.FromUserName;
            chatobj.ToUserId = packet.ToUserId;
            chatobj.CreatedDate = packet.CreatedDate;
            chatobj.Message = packet.Message;
            chatobj.LastSeen = packet.LastSeen;
            chatobj.MessageStatusId = packet.MessageStatusId;
            chatobj.MessageReadDate = packet.MessageReadDate;
            chatobj.StatusId = packet.StatusId;
            chatobj.CreatedBy = packet.CreatedBy;
            chatobj.FilePath = packet.FilePath;
            chatobj.FileName = packet.FileName;
            chatobj.FileType = packet.FileType;
            chatobj.CommentChatId = packet.CommentChatId;
            chatobj.QuotedMessage = packet.QuotedMessage;
            chatobj.TempId = packet.TempId;
            chatobj.MessageType = packet.MessageType;
            chatobj.MessageSentDate = packet.MessageSentDate;
            chatobj.Users = packet.Users;
            chatobj.ReadUsers = packet.ReadUsers;
            chatobj.ClearChatFor = packet.ClearChatFor;
            chatobj.IsDelete = packet.IsDelete;
            chatobj.IsEdit = packet.IsEdit;
            chatobj.DeliveredBy = packet.DeliveredBy;
            chatobj.ReadBy = packet.ReadBy;
            chatobj.GroupMessageType = packet.GroupMessageType;

            if (chatobj.GroupMessageType != GroupMessageType.NormalMessage)
            {
                return chatobj;
            }

            var recipients = await GetChatManager().GetToRecipientsAsync(srequest, packet.ChatGroupId, packet.FromUserId);

            // One id per matching connection, so a recipient with two connections yields its id
            // twice until Distinct removes the repeat.
            IEnumerable<long> ConnectUsers = ConnectedUsers.Join(recipients, connection => connection.UserId, User => User, (connection, User) => connection.UserId).ToList();
            ConnectUsers = ConnectUsers.Distinct();
            // Example: recipients [4,6] with only user 4 connected (twice) gives "4"; once 6 also
            // connects it gives "4|6".
            string recivedUsers = string.Join("|", ConnectUsers);
            chatobj.RecievedUsers = recivedUsers;

            // Parses the joined string back into ids; the empty-string filter covers the case
            // where nobody is connected and Split returns one empty part.
            var recievedUsers = chatobj.RecievedUsers.Split("|").ToList().Where(x => x != "");
            var users = recievedUsers.Select(x => Int64.Parse(x)).ToList();
            // Recipients not found among connected users. With "4" and recipients [4,6] this is
            // [6], so no delivered date is set; an empty recipient list also leaves nothing
            // unmatched and counts as delivered.
            var unMatchedRecords = recipients.Except(users).ToList();
            if (unMatchedRecords.Count == 0)
            {
                // The date is stored as a string, formatted by DateTime.ToString with the server's
                // current culture.
                chatobj.MessageDeliveredDate = DateTime.UtcNow.ToString();
            }

            if (!string.IsNullOrEmpty(chatobj.MessageDeliveredDate))
            {
                // The packet is updated in place, so the caller also sees RecievedUsers and the
                // delivered date.
                packet.RecievedUsers = chatobj.RecievedUsers;
                packet.MessageDeliveredDate = chatobj.MessageDeliveredDate;


                var connections = ConnectedUsers.Where(x => x.UserId == packet.FromUserId).Select(x => x.ConnectionId).ToList();
                await Clients.Clients(connections).SendAsync(ClientMethods.UpdateDeliveryStatus.ToString(), packet);
            }
            return chatobj;
        }

        /// <summary>
        /// Update read status messages for users
        /// </summary>
        /// <param name="packet"></param>
        public async Task<Chat> UpdateReadStatus(MessageDetails packet)
        {
            // Counterpart of UpdateDeliveryStatus for read state. A recipient counts as a reader
            // only while one of its connections has this chat group set as ActiveChatGroupId. Read
            // users are joined with "|" and parsed back as in UpdateDeliveryStatus. When every
            // recipient is a reader, both the delivered and read dates are set to now, written
            // back into the packet, and the sender is notified.
            var request = new ActionRequest { Identity = GetIdentity(packet.SessionId) };
            var srequest = SelectRequest.FromRequest(request);


            var chatobj = new Chat();
            chatobj.ChatId = packet.ChatId;
            chatobj.ChatGroupId = packet.ChatGroupId;
            chatobj.FromUserId = packet.FromUserId;
            chatobj.FromUserName = packet.FromUserName;
            chatobj.ToUserId = packet.ToUserId;
            chatobj.CreatedDate = packet.CreatedDate;
            chatobj.Message = packet.Message;
            chatobj.LastSeen = packet.LastSeen;
            chatobj.MessageStatusId = packet.MessageStatusId;
            // Unlike UpdateDeliveryStatus this copies the packet's delivered date, so an earlier
            // delivery result is kept when not everyone has read the message.
            chatobj.MessageDeliveredDate = packet.MessageDeliveredDate;
            chatobj.StatusId = packet.StatusId;
            chatobj.CreatedBy = packet.CreatedBy;
            chatobj.FilePath = packet.FilePath;
            chatobj.FileName = packet.FileName;
            chatobj.FileType = packet.FileType;
            chatobj.CommentChatId = packet.CommentChatId;
            chatobj.QuotedMessage = packet.QuotedMessage;
            chatobj.TempId = packet.TempId;
            chatobj.MessageType = packet.MessageType;
            chatobj.MessageSentDate = packet.MessageSentDate;
            chatobj.Users = packet.Users;
            chatobj.RecievedUsers = packet.RecievedUsers;
            chatobj.ClearChatFor = packet.ClearChatFor;
            chatobj.IsDelete = packet.IsDelete;
            chatobj.IsEdit = packet.IsEdit;
            chatobj.DeliveredBy = packet.DeliveredBy;
            chatobj.ReadBy = packet.ReadBy;
            chatobj.GroupMessageType = packet.GroupMessageType;

            if (chatobj.GroupMessageType != GroupMessageType.NormalMessage)
            {
                return chatobj;
            }

            var recipients = await GetChatManager().GetToRecipientsAsync(srequest, packet.ChatGroupId, packet.FromUserId);

            // Only connections currently viewing this chat group are candidates for having read
            // the message.
            var activeChatGroups = ConnectedUsers.Where(x => x.ActiveChatGroupId == packet.ChatGroupId).ToList();
            IEnumerable<long> ConnectUsers = activeChatGroups.Join(recipients, connection => connection.UserId, User => User, (connection, User) => connection.UserId).ToList();
            ConnectUsers = ConnectUsers.Distinct();

            var ReadUsers = string.Join("|", ConnectUsers);
            chatobj.ReadUsers = ReadUsers;

            var readUsers = chatobj.ReadUsers.Split("|").ToList().Where(x => x != "");
            var users = readUsers.Select(x => Int64.Parse(x)).ToList();
            var unMatchedRecords = recipients.Except(users).ToList();

            // Example: recipients [4,6], user 4 viewing the group and user 6 elsewhere leaves [6]
            // unmatched, so ReadUsers is "4" and no read date is set.
            if (unMatchedRecords.Count == 0)
            {
                chatobj.MessageDeliveredDate = DateTime.UtcNow.ToString();
                chatobj.MessageReadDate = DateTime.UtcNow.ToString();
            }
            // These assignments always overwrite the packet's fields, including the read date,
            // which is never copied from the packet into chatobj.
            packet.MessageDeliveredDate = chatobj.MessageDeliveredDate;
            packet.MessageReadDate = chatobj.MessageReadDate;
            packet.ReadUsers = chatobj.ReadUsers;
            var FromConnections = ConnectedUsers.Where(x => x.UserId == packet.FromUserId).Select(x => x.ConnectionId).ToList();
            // The sender is told only when every recipient has read the message.
            if (!string.IsNullOrEmpty(packet.MessageReadDate))
            {
                await Clients.Clients(FromConnections).SendAsync(ClientMethods.UpdateReadStatus.ToString(), packet);
            }
            return chatobj;

        }

        /// <summary>
        /// Edit the message that has been entering by the user;
        /// </summary>        
        /// <param name="packet"></param>
        public async Task Editmessage(MessageDetails packet)
        {
            // Forwards the edited packet unchanged to every tracked connection of the group's
            // recipients, as returned for the sender.
            var request = new SelectRequest(null) { Identity = GetIdentity(packet.SessionId) };

            var users = await GetChatManager().GetToRecipientsAsync(request, packet.ChatGroupId, packet.FromUserId);

            var connections = ConnectedUsers.Join(users, con => con.UserId, user => user, (con, user) => con.ConnectionId).ToList();
            if (connections.Count > 0)
            {
                await Clients.Clients(connections).SendAsync(ClientMethods.Editedmsg.ToString(), packet);
            }
        }

        /// <summary>
        /// Update Recivied time,If a user opens Private chat window
        /// </summary>
        /// <param name="Packet"></param>
        public void UpdateActiveChatGroup(Connect packet)
        {
            // Looks up the caller's session to set which chat group it is viewing; the list is
            // only used to check that the session is tracked.
            var activechatgroup = ConnectedUsers.Where(u => u.SessionId == packet.SessionId).Select(u => u.ConnectionId).ToList();
            if (activechatgroup.Count > 0)
            {
                // Find changes only the first entry with this session id; other entries sharing
                // the session keep their previous ActiveChatGroupId.
                ConnectedUsers.Find(u => u.SessionId == packet.SessionId).ActiveChatGroupId = packet.ActiveChatGroupId;
                if (packet.ActiveChatGroupId != 0)
                {
                    // A non-zero group marks the group's messages read for this session's user and
                    // notifies the others viewing it; the call is waited on synchronously.
                    OnPrivateWindowOpened(packet.ActiveChatGroupId, packet.SessionId).GetAwaiter().GetResult();
                }
            }


        }

        /// <summary>
        /// send to message to friends on Respective group
        /// </summary>
        /// <param name="packet"></param>
        public async Task SendPrivateMessage(MessageDetails packet)
        {
            // Blocks the calling thread for 500 ms before any lookup happens.
            Thread.Sleep(500);
            var connections = new List<string>();
            var srequest = new SelectRequest(null) { Identity = GetIdentity(packet.SessionId) };

            var arequest = ActionRequest.FromRequest(srequest);


            //get receipient details for the respective groupids
            var chatrecipientsinfo = await GetChatManager().GetToRecipientsAsync(srequest, packet.ChatGroupId, packet.FromUserId);
            // Nothing is computed, saved or sent unless the group has recipients, and also unless
            // at least one of them is connected.
            if (chatrecipientsinfo.Count > 0)
            {
                // Deferred join of all tracked connections of the recipients; it is evaluated each
                // time ToList is called on it.
                var connection = ConnectedUsers.Join(chatrecipientsinfo, con => con.UserId, chatrecipients => chatrecipients, (con, chatrecipients) => con.ConnectionId);

                if (connection.ToList().Count > 0)
                {
                    var chatobj = new Chat();
                    // Connections of other users that currently have this chat group open; if
                    // there are none, the read check is skipped.
                    var ActiveChatGroupConnections = ConnectedUsers.Where(u => u.ActiveChatGroupId == packet.ChatGroupId && u.UserId != packet.FromUserId)
                                                    .Select(u => u.ConnectionId).ToList();

                    // Delivery is computed first and copied into the packet, so UpdateReadStatus
                    // sees the received users and delivered date.
                    chatobj = await UpdateDeliveryStatus(packet);
                    packet.RecievedUsers = chatobj.RecievedUsers;
                    packet.MessageDeliveredDate = chatobj.MessageDeliveredDate;

                    if (ActiveChatGroupConnections.Count > 0)
                    {
                        // Replaces chatobj, so the saved Chat carries the read result together
                        // with the delivery fields that were carried over through the packet.
                        chatobj = await UpdateReadStatus(packet);
                    }

                    // Messages of other group message types are pushed to clients but not saved
                    // here.
                    if (chatobj.GroupMessageType == GroupMessageType.NormalMessage)
                    {
                        await GetChatManager().SaveChatAsync(arequest, chatobj);
                    }

                    // Every recipient connection gets the packet, which by now holds
                    // RecievedUsers, the delivered date and, if computed, ReadUsers and the read
                    // date.
                    await Clients.Clients(connection.ToList()).SendAsync(ClientMethods.onMessageReceived.ToString(), packet);
                }
            }
        }

        /// <summary>
        /// Recipients are looked up for the session's user, while the sender excluded from delivery
        /// is packet.FromUserId; each remaining connection is sent the event one at a time.
        /// </summary>
        public async Task DeleteForAll(MessageDetails packet)
        {
            var request = new SelectRequest(null) { Identity = GetIdentity(packet.SessionId) };

            var recipients = await GetChatManager().GetToRecipientsAsync(request, packet.ChatGroupId, request.Identity.UserId);

            var conns = ConnectedUsers.Where(u=>u.UserId != packet.FromUserId)
                                      .Join(recipients, con => con.UserId, user => user, (con, user) => con.ConnectionId).ToList();
            
            if (conns.Count > 0)
            {
                foreach(string con in conns)
                {
                    await Clients.Client(con).SendAsync(ClientMethods.Deleteforeveryone.ToString(), packet);
                }
            }
        }

        /// <summary>
        /// Tells every connected recipient of the group, as seen from the caller's session user,
        /// which recipient became admin and in which group.
        /// </summary>
        public async Task MakeAdmin(string sessionId, long chatGroupId, long recipientid)
        {
            var request = new ActionRequest { Identity = GetIdentity(sessionId) };
            var srequest = SelectRequest.FromRequest(request);

            var recipientslist = await GetChatManager().GetToRecipientsAsync(srequest, chatGroupId, request.Identity.UserId);

            var connections = ConnectedUsers.Join(recipientslist, connection => connection.UserId, User => User, (connection, User) => connection.ConnectionId);

            await Clients.Clients(connections.ToList()).SendAsync(ClientMethods.makeadmin.ToString(), recipientid, chatGroupId);
        }

        /// <summary>
        /// Same routing as MakeAdmin, but sends the removeadmin event with the same two ids.
        /// </summary>
        public async Task RemoveAdmin(string sessionId, long chatGroupId, long recipientid)
        {
            var request = new ActionRequest { Identity = GetIdentity(sessionId) };
            var srequest = SelectRequest.FromRequest(request);
            var recipientslist = await GetChatManager().GetToRecipientsAsync(srequest, chatGroupId, request.Identity.UserId);

            var connections = ConnectedUsers.Join(recipientslist, connection => connection.UserId, User => User, (connection, User) => connection.ConnectionId);
            await Clients.Clients(connections.ToList()).SendAsync(ClientMethods.removeadmin.ToString(), recipientid, chatGroupId);
        }

        /// <summary>
        /// Tells the group's connected recipients that a participant was removed.
        /// </summary>
        public async Task RemoveParticipants(string sessionId, long chatgroupId, long recipientId)
        {
            var request = new SelectRequest(null) { Identity = GetIdentity(sessionId) };
            var arequest = ActionRequest.FromRequest(request);

            var recipientslist = await GetChatManager().GetToRecipientsAsync(request, chatgroupId, arequest.Identity.UserId);

            // The removed user is added to the targets so they receive the event too, unless the
            // caller removed themselves.
            if (request.Identity.UserId != recipientId)
            {
                recipientslist.Add(recipientId);
            }

            var connections = ConnectedUsers.Join(recipientslist, connection => connection.UserId, User => User, (connection, User) => connection.ConnectionId);
            await Clients.Clients(connections.ToList()).SendAsync(ClientMethods.removeparticipant.ToString(), recipientId, chatgroupId);
        }

        /// <summary>
        /// Broadcasts newly added recipients to the group's connected recipients. The caller's
        /// session is taken from its own tracked entry, so the connection must have been registered
        /// by UserConnected. The group id comes from the first list element, so an empty list
        /// throws.
        /// </summary>
        public async Task Addparticipants(List<ChatRecipient> ChatGrpDetails)
        {
            String connectionId = Context.ConnectionId;
            string sessionId = ConnectedUsers.Where(x => x.ConnectionId == connectionId).Select(x => x.SessionId).FirstOrDefault();

            var request = new SelectRequest(null) { Identity = GetIdentity(sessionId) };

            var arequest = ActionRequest.FromRequest(request);

            var recipientslist = await GetChatManager().GetToRecipientsAsync(request, ChatGrpDetails[0].ChatGroupId, arequest.Identity.UserId);

            var connections = ConnectedUsers.Join(recipientslist, connectedUser => connectedUser.UserId, recipientId => recipientId, (connectedUser, recipientId) => connectedUser.ConnectionId);

            await Clients.Clients(connections.ToList()).SendAsync(ClientMethods.addParticipants.ToString(), ChatGrpDetails);
        }


        /// <summary>
        /// Sends the updated chat group to the group's connected recipients, and only when the
        /// recipient lookup returns a non-empty list.
        /// </summary>
        public async Task ChangeProfileImage(ChatGroup chatGroup, string sessionId)
        {
            var request = new ActionRequest { Identity = GetIdentity(sessionId) };
            var srequest = SelectRequest.FromRequest(request);

            var recipientslist = await GetChatManager().GetToRecipientsAsync(srequest, chatGroup.ChatGroupId, request.Identity.UserId);

            if (recipientslist != null && recipientslist.Count > 0)
            {
                var connections = ConnectedUsers.Join(recipientslist, con => con.UserId, chatrecipients => chatrecipients, (con, chatrecipients) => con.ConnectionId);
                await Clients.Clients(connections.ToList()).SendAsync(ClientMethods.ChangeProfileImage.ToString(), chatGroup);
            }
        }

        /// <summary>
        /// Marks all messages in the chat group read for the session's user, then sends the group
        /// id to each connection of other users whose ActiveChatGroupId is the same group.
        /// </summary>
        public async Task OnPrivateWindowOpened(long ActiveChatGroupId, string sessionId)
        {
            var request = new ActionRequest { Identity = GetIdentity(sessionId) };
            var result = await GetChatManager().ReadAllGroupMessagesAsync(request, ActiveChatGroupId);
            var connection = ConnectedUsers.Where(u => u.ActiveChatGroupId == ActiveChatGroupId && u.UserId != request.Identity.UserId).Select(u => u.ConnectionId).ToList();
            if (connection.Count > 0)
            {
                foreach (string conn in connection)
                {
                    await Clients.Client(conn).SendAsync(ClientMethods.OnPrivateWindowOpened.ToString(), ActiveChatGroupId);
                }
            }
        }
        /// <summary>
        /// Sends the renamed chat group to all connections of the group's recipients, as seen from
        /// the caller's session user, when there are any.
        /// </summary>
        public async Task OnGroupNameChanged(ChatGroup obj, string sessionid)
        {
            var request = new SelectRequest(null) { Identity = GetIdentity(sessionid) };

            var recipients = await GetChatManager().GetToRecipientsAsync(request, obj.ChatGroupId, request.Identity.UserId);

            if (recipients.Count > 0)
            {
                var connections = ConnectedUsers.Join(recipients, con => con.UserId, chatrecipients => chatrecipients, (con, chatrecipients) => con.ConnectionId);
                await Clients.Clients(connections.ToList()).SendAsync(ClientMethods.OnGroupNameChanged.ToString(), obj);
            }
        }

        #endregion

        #region Call/Conference related
        /// <summary>
        /// Relays the packet to every tracked connection of ToUserId under the EnableVedio client
        /// event, with no session check.
        /// </summary>
        public async Task OpenVideo(Typing packet)
        {
            var conns = ConnectedUsers.Where(u=>u.UserId == packet.ToUserId).Select(u=>u.ConnectionId).ToList();
            if (conns != null)
                await Clients.Clients(conns).SendAsync(ClientMethods.EnableVedio.ToString(), packet);
        }
        /// <summary>
        /// Starts a video-and-audio call. With a chat group id, every group recipient becomes a
        /// participant regardless of IsBlock, the sender is marked Host and the group's name
        /// replaces the caller name when non-empty. Otherwise the call is one-to-one: caller as
        /// Host, callee as Normal, conference id and name taken from the callee. After
        /// CreateCallAsync, the first tracked connection of each participant, caller included,
        /// receives EnableMeeting with the conference id and that participant's user id.
        /// </summary>
        public async Task EnableVedio(Packets.Conference packet)
        {
            var srequest = new SelectRequest(null) { Identity = GetIdentity(packet.SessionId) };

            var obj = new Ellano.Core.Helpers.Conference.Requests.Conference();
            obj.ChannelType = ChannelType.Both;
            obj.ConferenceType = ConferenceType.Closed;
            obj.ConferenceName = packet.FromUserName; //Default Caller's Name


            List<Participant> participants = new List<Participant>();

            if (packet.ChatGroupId != 0)
            {
                //Get Participants from ChatGroup
                var chatrecipients = await GetChatManager().GetChatRecipientsbyChatGroupIdAsync(srequest, packet.ChatGroupId);
                // If the group has no recipients, the participant list stays empty, the call is
                // created without participants and nobody is notified.
                if (chatrecipients.Result.Count > 0)
                {
                    foreach (var chatRecipient in chatrecipients.Result)
                    {
                        Participant participant = new Participant();
                        participant.ParticipantId = chatRecipient.RecipientId;
                        participant.ParticipantName = chatRecipient.ContactName;
                        participant.ParticipantType = ParticipantType.Normal;
                        if (chatRecipient.RecipientId == packet.FromUserId)
                        {
                            participant.ParticipantType = ParticipantType.Host;
                        }
                        participants.Add(participant);
                    }
                }

                //If the GroupName is not null, assign it to Conference Name
                var chatgroupinfo = await GetChatManager().GetChatGroupAsync(srequest, packet.ChatGroupId);
                if (chatgroupinfo.Result != null)
                {
                    if (!string.IsNullOrEmpty(chatgroupinfo.Result.GroupName))
                        obj.ConferenceName = chatgroupinfo.Result.GroupName;
                }
                // For group calls the conference id is the chat group id; for one-to-one calls it
                // is the callee's user id.
                obj.ConferenceId = packet.ChatGroupId;
                obj.Participants = participants;

            }
            else
            {
                Participant participant = new Participant();
                participant.ParticipantId = packet.FromUserId;
                participant.ParticipantName = packet.FromUserName;
                participant.ParticipantType = ParticipantType.Host;
                participants.Add(participant);

                participant = new Participant();
                participant.ParticipantId = packet.ToUserId;
                participant.ParticipantName = packet.ToUserName;
                participant.ParticipantType = ParticipantType.Normal;
                participants.Add(participant);

                obj.ConferenceId = packet.ToUserId;
                obj.ConferenceName = packet.ToUserName;
                obj.Participants = participants;
            }

            await GetCallManager().CreateCallAsync(obj);


            //Get connection ids
            List<ChatUser> connections = new List<ChatUser>();
            foreach (Participant participant1 in participants)
            {
                // Only the first tracked connection of each participant is notified.
                ChatUser conn = ConnectedUsers.Where(x => x.UserId == participant1.ParticipantId).FirstOrDefault();
                if (conn != null)
                {
                    connections.Add(conn);
                }
            }

            //If connections exists
            if (connections.Count > 0)
            {
                //send enable Meeting event
                foreach (ChatUser conn in connections)
                {
                    await Clients.Client(conn.ConnectionId).SendAsync(ClientMethods.EnableMeeting.ToString(), obj.ConferenceId, conn.UserId);
                }
            }

        }

        /// <summary>
        /// Same steps as EnableVedio except ChannelType.AudioOnly; the participant and notification
        /// logic is duplicated, so a change to one method needs the same change in the other.
        /// </summary>
        public async Task EnableAudio(Packets.Conference packet)
        {
            var srequest = new SelectRequest(null) { Identity = GetIdentity(packet.SessionId) };

            var obj = new Ellano.Core.Helpers.Conference.Requests.Conference();
            obj.ChannelType = ChannelType.AudioOnly;
            obj.ConferenceType = ConferenceType.Closed;
            obj.ConferenceName = packet.FromUserName; //Default Caller's Name


            List<Participant> participants = new List<Participant>();

            if (packet.ChatGroupId != 0)
            {
                //Get Participants from ChatGroup
                var chatrecipients = await GetChatManager().GetChatRecipientsbyChatGroupIdAsync(srequest, packet.ChatGroupId);
                if (chatrecipients.Result.Count > 0)
                {
                    foreach (var chatRecipient in chatrecipients.Result)
                    {
                        Participant participant = new Participant();
                        participant.ParticipantId = chatRecipient.RecipientId;
                        participant.ParticipantName = chatRecipient.ContactName;
                        participant.ParticipantType = ParticipantType.Normal;
                        if (chatRecipient.RecipientId == packet.FromUserId)
                        {
                            participant.ParticipantType = ParticipantType.Host;
                        }
                        participants.Add(participant);
                    }
                }

                //If the GroupName is not null, assign it to Conference Name
                var chatgroupinfo = await GetChatManager().GetChatGroupAsync(srequest, packet.ChatGroupId);
                if (chatgroupinfo.Result != null)
                {
                    if (!string.IsNullOrEmpty(chatgroupinfo.Result.GroupName))
                        obj.ConferenceName = chatgroupinfo.Result.GroupName;
                }
                obj.ConferenceId = packet.ChatGroupId;
                obj.Participants = participants;
            }
            else
            { 
                Participant participant = new Participant();
                participant.ParticipantId = packet.FromUserId;
                participant.ParticipantName = packet.FromUserName;
                participant.ParticipantType = ParticipantType.Host;
                participants.Add(participant);

                participant = new Participant();
                participant.ParticipantId = packet.ToUserId;
                participant.ParticipantName = packet.ToUserName;
                participant.ParticipantType = ParticipantType.Normal;
                participants.Add(participant);

                obj.ConferenceId = packet.ToUserId;
                obj.ConferenceName = packet.ToUserName;
                obj.Participants = participants;
            }
            await GetCallManager().CreateCallAsync(obj);


            //Get connection ids
            List<ChatUser> connections = new List<ChatUser>();
            foreach (Participant participant1 in participants)
            {
                ChatUser conn = ConnectedUsers.Where(x => x.UserId == participant1.ParticipantId).FirstOrDefault();
                if (conn != null)
                {
                    connections.Add(conn);
                }
            }

            //If connections exists
            if (connections.Count > 0)
            {
                //send enable Meeting event
                foreach (ChatUser conn in connections)
                {
                    await Clients.Client(conn.ConnectionId).SendAsync(ClientMethods.EnableMeeting.ToString(), obj.ConferenceId, conn.UserId);
                }
            }

        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Adds a ChatUser for the current connection under the lock; if the connection id is
        /// already tracked, the existing entry is kept with its original values.
        /// </summary>
        private void AddConnection(string userName, long userId, string ellanoId, string sessionId, long TenantId,
            long ActiveChatGroupId)
        {
            string id = Context.ConnectionId;
            lock (_lock)
            {
                if (ConnectedUsers.Where(x => x.ConnectionId == id).Count() == 0)
                {
                    ConnectedUsers.Add(new ChatUser
                    {
                        ConnectionId = Context.ConnectionId,
                        UserName = userName,
                        EllanoId = ellanoId,
                        UserId = userId,
                        SessionId = sessionId,
                        TenantId = TenantId,
                        ActiveChatGroupId = ActiveChatGroupId
                    });
                }
            }
        }

        /// <summary>
        /// Removes every entry of the user; the matches are copied with ToList first, because
        /// removing from a List while enumerating a live Where over it throws.
        /// </summary>
        private void RemoveUser(long userId)
        {
            var itemsToRemove = ConnectedUsers.Where(u => u.UserId == userId).ToList();
            foreach (var item in itemsToRemove)
            {
                ConnectedUsers.Remove(item);
            }
        }

        /// <summary>
        /// Removes entries with this connection id, copying the matches first for the same reason
        /// as RemoveUser.
        /// </summary>
        private void RemoveConnection(string connectionId)
        {
            var itemsToRemove = ConnectedUsers.Where(u => u.ConnectionId == connectionId).ToList();
            foreach (var item in itemsToRemove)
            {
                ConnectedUsers.Remove(item);
            }
        }

        /// <summary>
        /// True when the user has at least one tracked connection.
        /// </summary>
        private bool isAlreadyConnected(long userId)
        {
            var res = ConnectedUsers.Where(u => u.UserId == userId).FirstOrDefault();
            return res != null;
        }

        /// <summary>
        /// Passes the session, user and online flag straight to the chat manager.
        /// </summary>
        private async Task UpdateContactStatus(string sessionId, long userId, bool isOnline)
        {
            await GetChatManager().UpdateContactStatusAsync(sessionId, userId, isOnline);
        }

        /// <summary>
        /// Resolves a session id through IdentityRegistry; UserConnected and OnDisconnectedAsync
        /// treat a null result as no valid session.
        /// </summary>
        Ellano.Security.Principal.AppIdentity GetIdentity(string sessionId)
        {
            return IdentityRegistry.GetIdentityBySessionId(sessionId);
        }
        #endregion

        /// <summary>
        /// Relays a chat message to the group's recipients. The authToken is resolved as a session
        /// id, and the Chat is copied into a MessageDetails packet. The first tracked connection of
        /// each recipient other than the caller receives it, with no IsBlock filter. This path
        /// neither saves the message nor computes delivery or read state.
        /// </summary>
        public async Task SendMessageAndFiles(Infos.Chat chatInfo, string authToken)
        {
            var request = new ActionRequest
            {
                Identity = GetIdentity(authToken)
            };

            var srequest = new SelectRequest(null)
            {
                Identity = GetIdentity(authToken)
            };

            MessageDetails _packet = new MessageDetails();
            _packet.ChatId = chatInfo.ChatId;
            _packet.ChatGroupId = chatInfo.ChatGroupId;
            _packet.FromUserId = chatInfo.FromUserId;
            _packet.ToUserId = chatInfo.ToUserId;
            _packet.CreatedDate = chatInfo.CreatedDate;
            _packet.Message = chatInfo.Message;
            _packet.LastSeen = chatInfo.LastSeen;
            _packet.MessageStatusId = chatInfo.MessageStatusId;
            _packet.MessageDeliveredDate = chatInfo.MessageDeliveredDate;
            _packet.MessageReadDate = chatInfo.MessageReadDate;
            _packet.StatusId = chatInfo.StatusId;
            _packet.CreatedBy = chatInfo.CreatedBy;
            _packet.FilePath = chatInfo.FilePath;
            _packet.FileName = chatInfo.FileName;
            _packet.FileType = chatInfo.FileType;
            _packet.CommentChatId = chatInfo.CommentChatId;
            _packet.QuotedMessage = chatInfo.QuotedMessage;
            _packet.TempId = chatInfo.TempId;
            _packet.MessageType = chatInfo.MessageType;
            // The sent date is stamped with the server's UTC time instead of being copied from
            // chatInfo.
            _packet.MessageSentDate = DateTime.UtcNow;
            _packet.Users = chatInfo.Users;
            _packet.FromUserName = chatInfo.FromUserName;
            _packet.RecievedUsers = chatInfo.RecievedUsers;
            _packet.ReadUsers = chatInfo.ReadUsers;
            _packet.ClearChatFor = chatInfo.ClearChatFor;
            _packet.IsDelete = chatInfo.IsDelete;
            _packet.IsEdit = chatInfo.IsEdit;
            _packet.DeliveredBy = chatInfo.DeliveredBy;
            _packet.ReadBy = chatInfo.ReadBy;
            _packet.GroupMessageType = chatInfo.GroupMessageType;

            var chatrecipientsinfo = await GetChatManager().GetChatRecipientsbyChatGroupIdAsync(srequest, chatInfo.ChatGroupId);

            if (chatrecipientsinfo.Result.Count > 0)
            {
                foreach (var chatRecipient in chatrecipientsinfo.Result)
                {
                    // The caller is identified through the resolved session identity, not by
                    // chatInfo.FromUserId.
                    if (chatRecipient.RecipientId != request.Identity.UserId)
                    {
                        //Get Connection id of particular user to whom we should send the group messages
                        var conn = ConnectedUsers.Where(x => x.UserId == chatRecipient.RecipientId).Select(x => x.ConnectionId).FirstOrDefault();

                        if (!String.IsNullOrEmpty(conn))
                        {
                            await Clients.Client(conn).SendAsync(ClientMethods.onMessageReceived.ToString(), _packet);
                        }
                    }
                }
            }
        }
    }
}
