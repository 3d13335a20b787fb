/*
 * Tracks live SignalR client connections in a static in-memory list and pushes reminder
 * notifications to them. SignalR makes a new hub instance per call, so the list, its lock and the
 * reminder manager are static and shared by every instance. Connect resolves the caller's identity
 * from its session id and registers the connection once, and OnDisconnectedAsync removes it.
 * GetUserOnlineStatus sends a reminder to every connection of one EllanoId. ClearOnlineUsers
 * compares the reminder manager's stored online records with the in-memory list and marks as
 * offline each Online record whose connection is no longer held.
 */
using Microsoft.AspNetCore.SignalR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Membership;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Reminders.Requests;
using Ellano.Security.Principal;

namespace Ellano.Platform.Communications.Hubs
{
    /// <summary>
    /// One client connection. The hub takes EllanoId, TenantId and UserId from the session identity
    /// and ConnectionId from the SignalR context, and uses only UserName and SessionId from the
    /// caller; VersionGuid is never set here.
    /// </summary>
    public class NotificationUserDetail
    {
        public string ConnectionId { get; set; }
        public string EllanoId { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string VersionGuid { get; set; }
        public long TenantId { get; set; }
        public string SessionId { get; set; }

    }
    public class NotificationHub : Hub
    {
        public NotificationHub()
        {
        }
        /// <summary>
        /// Created on first use by GetReminderManager and then reused by every hub instance.
        /// </summary>
        private static IReminderManager _reminderManager = null;
        /// <summary>
        /// Read and written only inside _userLock in ClearOnlineUsers; while it is true, a call
        /// skips the sweep.
        /// </summary>
        private static bool IsChecking = false;
        private static IReminderManager GetReminderManager()
        {
            if (_reminderManager == null)
            {
                _reminderManager = new ReminderManager();
            }
            return _reminderManager;
        }
        public void Connect(NotificationUserDetail userDetail)
        {
            // If the registry cannot resolve the session id, the call returns without adding an
            // entry, so this connection gets no notifications.
            var _identity = GetIdentity(userDetail.SessionId);
            if (_identity == null)
                return;
            var id = Context.ConnectionId;

            lock (_userLock)
            {
                // Calling Connect twice on the same connection keeps the first entry, and the
                // UserName and SessionId from the second call are ignored.
                if (ConnectedUsers.Count(x => x.ConnectionId == id) == 0)
                {
                    ConnectedUsers.Add(new NotificationUserDetail
                    {
                        ConnectionId = id,
                        UserName = userDetail.UserName,
                        EllanoId = _identity.EllanoId,
                        TenantId = _identity.TenantId,
                        SessionId = userDetail.SessionId,
                        UserId = _identity.UserId
                    });
                }

                var connection = ConnectedUsers.Where(u => u.ConnectionId == id).FirstOrDefault();
                if (connection != null)
                {
                    if (_identity != null)
                    {
                        ActionRequest request = new ActionRequest()
                        {
                            Identity = _identity
                        };
                        var onlineinfo = new Ellano.Platform.Reminders.Requests.OnlineUser
                        {
                            ConnectionId = connection.ConnectionId,
                            UserTenantId = connection.TenantId,
                            SessionId = connection.SessionId,
                            EllanoId = connection.EllanoId,
                            UserName = connection.UserName,
                            UserId = connection.UserId
                        };
                    }
                }

            }
        }
        /// <summary>
        /// Guards ConnectedUsers and IsChecking across all hub instances.
        /// </summary>
        private readonly static Object _userLock = new Object();
        private static List<NotificationUserDetail> ConnectedUsers = new List<NotificationUserDetail>();
        public override async Task OnDisconnectedAsync(Exception stopCalled)
        {
            lock (_userLock)
            {
                if (ConnectedUsers != null)
                {
                    if (ConnectedUsers.Count > 0 && Context != null)
                    {
                        // Reads the first entry for this connection before all matching entries
                        // are removed, so its EllanoId and SessionId stay available below.
                        NotificationUserDetail disconnectedUser = ConnectedUsers.FindAll(x => x.ConnectionId == Context.ConnectionId).FirstOrDefault();
                        ConnectedUsers.RemoveAll(x => x.ConnectionId == Context.ConnectionId);
                        if (disconnectedUser != null)
                        {

                            // True when this was the last open connection of that EllanoId.
                            if (ConnectedUsers.Where(u => u.EllanoId == disconnectedUser.EllanoId).Count() == 0)
                            {
                                string ellanoId = disconnectedUser.EllanoId;
                            }
                            try
                            {
                                ActionRequest request = new ActionRequest()
                                {
                                    Identity = GetIdentity(disconnectedUser.SessionId)
                                };
                                if (request.Identity != null)
                                {
                                }

                            }
                            catch (Exception ex)
                            {
                                // The error is written to the console and swallowed, so the base
                                // disconnect handling below still runs.
                                Console.WriteLine("Error At OnDisconnectedAsync NotificationHub" + ex.Message);
                            }


                        }
                    }

                }
            }
            // Runs after the lock is released, because C# does not allow await inside a lock
            // block.
            await base.OnDisconnectedAsync(stopCalled);
        }
        /// <summary>
        /// Sends the reminder as "sendnotification" to each connection of its EllanoId in turn and
        /// returns those entries. If the user has no open connection, the list is empty and nothing
        /// is sent.
        /// </summary>
        public async Task<List<NotificationUserDetail>> GetUserOnlineStatus(ReminderObject reminderObject)
        {
            var user = ConnectedUsers;
            List<NotificationUserDetail> userinfo = ConnectedUsers.Where(item => item.EllanoId == reminderObject.EllanoId).ToList();
            foreach (var con in userinfo)
            {
                await Clients.Client(con.ConnectionId).SendAsync("sendnotification", reminderObject);
            }
            return userinfo;

        }
        public async Task ClearOnlineUsers(string sessionId)
        {
            var _identity = GetIdentity(sessionId);
            if (_identity == null)
            {
                return;
            }

            ActionRequest request = new ActionRequest()
            {
                Identity = _identity
            };
            var srequest = SelectRequest.FromRequest(request);
            // The stored records are fetched before the lock is taken, because await cannot appear
            // inside a lock.
            var OnlineUsers = await GetReminderManager().GetOnlineUsersAsync(srequest);

            lock (_userLock)
            {
                if (!IsChecking)
                {
                    IsChecking = true;

                    try
                    {
                    if (_identity != null)
                    {

                        // Only records with status Online are checked against the in-memory list.
                        List<Ellano.Platform.Reminders.Infos.OnlineUser> ActiveOnlineUsers = OnlineUsers.Result.FindAll(x => x.StatusId == (int)UserStatus.Online).ToList();
                        foreach (var onlineUser in ActiveOnlineUsers)
                        {
                            var connection = ConnectedUsers.Find(x => x.ConnectionId == onlineUser.ConnectionId);
                            if (connection == null)
                            {
                                // Blocks with GetResult because the call is inside the lock. For
                                // example, if Online records exist for connections A and B but
                                // only A is held in memory, B is marked offline.
                                GetReminderManager().ChangeUserStatusToOfflineAsync(request, onlineUser.ConnectionId).GetAwaiter().GetResult();
                            }
                        }


                    }
                    }
                    finally
                    {
                        // Resets the flag even when a status change throws, so later sweeps are
                        // not skipped for good.
                        IsChecking = false;
                    }
                }
            }




        }
        /// <summary>
        /// Returns the shared list itself, not a copy, so callers see later connects and
        /// disconnects.
        /// </summary>
        public static List<NotificationUserDetail> GetOnlineUsers()
        {
            return ConnectedUsers;
        }
        /// <summary>
        /// Looks up the session id in IdentityRegistry; Connect and ClearOnlineUsers stop early
        /// when this returns null.
        /// </summary>
        private static AppIdentity GetIdentity(string sessionId)
        {
            return IdentityRegistry.GetIdentityBySessionId(sessionId);
        }
    }
}
