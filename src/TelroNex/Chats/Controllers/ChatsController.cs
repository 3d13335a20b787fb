/*
 * Exposes chat endpoints over HTTP under apis/telronex/Chats and passes nearly all work to an
 * IChatManager resolved from the dependency container. Each action builds a SelectRequest or
 * ActionRequest that carries the caller's identity from GetIdentityAsync. It then calls the
 * manager and either returns the manager's response or reshapes it, for example by filtering chats
 * or mapping DataTable rows into ChatContact objects. Actions whose effects other users must see
 * also notify a SignalR hub at the configured "currenturl" plus "chathub". That hub call is
 * started without being awaited. Most POST actions catch every exception and return an error
 * response whose code is a string such as "500".
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR.Client;

using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

using Ellano.Configurations;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.Apis;
using Ellano.Platform.Communications.Core;
using Ellano.Platform.Data;

using TelroNex.Chats.Infos;
using TelroNex.Chats.Managers;
using TelroNex.Chats.Packets;
using TelroNex.Chats.Providers;

namespace TelroNex.Chats.Controllers;

[ApiController]
[Route("apis/telronex/[controller]")]
public class ChatsController : BaseApiController
{
    /// <summary>
    /// Set once per controller instance by the constructor and shared by every action; nothing else
    /// in this class assigns it.
    /// </summary>
    private readonly IChatManager _chatManager = null;

    /// <summary>
    /// Resolves the manager from the static container instead of taking it as a constructor
    /// parameter, so each request's controller instance asks the container for its own
    /// IChatManager.
    /// </summary>
    public ChatsController()
    {
        _chatManager = DependencyConfig.Resolve<IChatManager>();
    }

    /// <summary>
    /// Needs no identity or manager; for id 42 it returns the text "Value is : 42".
    /// </summary>
    [HttpGet]
    [Route("Get/{id}")]
    public string GetAsync(long id)
    {
        return "Value is : " + id.ToString();
    }

    /// <summary>
    /// Returns the manager's contact list as it stands; the only input is the caller's identity.
    /// </summary>
    [HttpGet]
    [Route("contactlist")]
    public async Task<SelectResponse<List<ChatContact>>> GetContactsAsync()
    {
        SelectRequest srequest = new()
        {
            Identity = await GetIdentityAsync()
        };

        return await _chatManager.GetContactsAsync(srequest);
    }

    /// <summary>
    /// Returns the chats of one group, removing those the caller has cleared and those whose
    /// BlockedContacts include the caller. If the manager's Result is null, the response holds an
    /// empty list rather than null.
    /// </summary>
    [HttpGet]
    [Route("chatlist/chatgroupid/{chatgroupid}")]
    public async Task<SelectResponse<List<Chat>>> GetChatsAsync(long chatGroupId)
    {
        List<Chat> chats = new();

        SelectRequest srequest = new()
        {
            Identity = await GetIdentityAsync()
        };

        SelectResponse<List<Chat>> data = await _chatManager.GetChatsByGroupIdAsync(srequest, chatGroupId);
        if (data.Result != null)
        {
            // The user id is compared as a string because ClearChatFor and BlockedContacts are
            // searched with Contains on a string.
            string currentId = srequest.Identity.UserId.ToString();

            // This first assignment is replaced two lines down, so only its later form reaches the
            // response.
            List<Chat> chatsWithoutClear = data.Result.Where(x => x.ClearChatFor == null).ToList();
            // Despite its name, this list holds the chats that are kept: ones cleared by someone
            // else but not by the caller.
            List<Chat> removechats = data.Result.Where(x => x.ClearChatFor != null && !x.ClearChatFor.Contains(currentId)).ToList();
            // A chat survives if nobody has cleared it or if it is in the list above. A chat whose
            // ClearChatFor contains the caller's id appears in neither and is dropped.
            chatsWithoutClear = data.Result.Where(x => x.ClearChatFor == null || removechats.Contains(x)).ToList();
            // Second pass: drops chats whose BlockedContacts contains the caller's id. This runs
            // on each chat that passed the clear filter, so BlockedContacts is read for every one
            // of them.
            chatsWithoutClear = chatsWithoutClear.Where(x => !x.BlockedContacts.Contains(currentId)).ToList();

            chats = chatsWithoutClear;
        }

        SelectResponse<List<Chat>> rs = new()
        {
            Result = chats
        };

        return rs;
    }

    /// <summary>
    /// Every lookup key comes from the route, so groupname must be a single URL segment; the
    /// caller's identity is passed along with it.
    /// </summary>
    [HttpGet]
    [Route("getchatgroup/fromuserid/{fromuserid}/touserid/{touserid}/isprivate/{isprivate}/groupname/{groupname}")]
    public async Task<SelectResponse<ChatGroup>> GetChatGroupAsync(long fromuserid, long touserid, bool isprivate, string groupname)
    {
        var request = new SelectRequest()
        {
            Identity = await GetIdentityAsync()
        };

        return await _chatManager.GetChatGroupAsync(request, fromuserid, touserid, isprivate, groupname);
    }

    /// <summary>
    /// Lists every recipient row of one chat group, as returned by the manager.
    /// </summary>
    [HttpGet]
    [Route("getchatrecipients/chatgroupid/{chatgroupid}")]
    public async Task<SelectResponse<List<ChatRecipient>>> GetChatRecipientsAsync(long chatgroupid)
    {
        var request = new SelectRequest()
        {
            Identity = await GetIdentityAsync()
        };

        return await _chatManager.GetChatRecipientsbyChatGroupIdAsync(request, chatgroupid);
    }

    /// <summary>
    /// Fetches one recipient row identified by group and recipient id.
    /// </summary>
    [HttpGet]
    [Route("getchatrecipient/chatgroupid/{chatgroupid}/recipientid/{recipientid}")]
    public async Task<SelectResponse<ChatRecipient>> GetChatRecipientAsync(long chatgroupid, long recipientid)
    {
        var request = new SelectRequest()
        {
            Identity = await GetIdentityAsync()
        };

        return await _chatManager.GetChatRecipientAsync(request, chatgroupid, recipientid);
    }

    /// <summary>
    /// chatid is taken as a string from the route and handed to the manager unchanged.
    /// </summary>
    [HttpGet]
    [Route("conversation/{chatid}")]
    public async Task<SelectResponse<List<Conversation>>> GetConversationAsync(string chatid)
    {
        SelectRequest srequest = new()
        {
            Identity = await GetIdentityAsync()
        };

        return await _chatManager.GetConversationAsync(srequest, chatid);
    }

    /// <summary>
    /// Returns whatever the manager reports as media for the group, typed as a list of Chat.
    /// </summary>
    [HttpGet]
    [Route("getMedia/chatgroupid/{chatgroupid}")]
    public async Task<SelectResponse<List<Chat>>> GetMediaAsync(long chatgroupid)
    {
        SelectRequest srequest = new()
        {
            Identity = await GetIdentityAsync()
        };

        return await _chatManager.GetMediaAsync(srequest, chatgroupid);
    }

    /// <summary>
    /// Builds the caller's conversation list from a DataTable of one row per chat group. Each row
    /// is enriched with two extra manager calls, so the cost grows with the number of groups. The
    /// hub is then told to update the caller's status.
    /// </summary>
    [HttpGet]
    [Route("getchats")]
    public async Task<SelectResponse<List<ChatContact>>> GetChatsAsync(string term)
    {
        SelectRequest request = new()
        {
            Identity = await GetIdentityAsync()
        };

        var chatContacts = new List<ChatContact>();
        // The manager returns raw rows, and the mapping below reads columns by position. Changing
        // the column order of that query would silently change which field is read.
        DataTable dt = await _chatManager.GetChatsAsync(request);
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                object[] item = dt.Rows[i].ItemArray;

                // Column 2 is the chat group id. The chats returned for this group and the caller
                // are counted below as the unread total.
                SelectResponse<List<Chat>> chats = await _chatManager.GetChatsAsync(request, Convert.ToInt64(item[2].ToString()), request.Identity.UserId);

                long chatGroupId = Convert.ToInt64(item[2].ToString());
                // Fetched separately from the row data, so the value shown comes from this call
                // and not from any column of the row.
                string messageLastUpdateddDate = await _chatManager.GetMessageLastUpdatedDateAsync(request, chatGroupId);

                // Column map: 0 contact id, 1 contact name, 2 group id, 3 group name, 4 last
                // message, 5 last seen, 6 blocked, 7 muted, 8 draft, 10 private flag, 11 version
                // guid, 12 photo. Column 9 is not read. Convert.ToBoolean throws on a value it
                // cannot parse, and that exception leaves this action uncaught.
                ChatContact contact = new()
                {
                    ContactId = Convert.ToInt64(item[0].ToString()),
                    ContactName = item[1].ToString(),
                    ChatGroupId = chatGroupId,
                    GroupName = item[3].ToString(),
                    LastMessage = item[4].ToString(),
                    LastSeen = item[5].ToString() == "" ? "" : item[5].ToString(),
                    IsBlock = Convert.ToBoolean(item[6]),
                    IsMute = Convert.ToBoolean(item[7]),
                    DraftMessage = item[8].ToString(),
                    MessageLastUpdatedDate = messageLastUpdateddDate.Replace('-', '/'),
                    IsPrivate = Convert.ToBoolean(item[10].ToString()),
                    VersionGuid = item[11].ToString(),
                    PhotoUrl = item[12].ToString(),
                    UnReadMessagesCount = chats.Result.Count == 0 ? 0 : chats.Result.Count
                };

                chatContacts.Add(contact);
            }
        }

        // The configured value and "chathub" are joined with no separator, so the configured URL
        // must already end with one.
        string huburl = ConfigurationRegistry.Configuration["currenturl"] + "chathub";
        HubConnection hubConnection = HubHelper.GetHubConnection(huburl);
        // The returned Task is discarded. The response does not wait for the hub, and a failure of
        // this invocation is not seen by this action.
        _ = hubConnection.InvokeAsync("updateotherstatus", request.Identity.SessionId, request.Identity.UserId);

        var sc = new SelectResponse<List<ChatContact>>
        {
            Result = chatContacts
        };

        return sc;
    }

    /// <summary>
    /// Maps each row of the manager's DataTable by position (0 group name, 1 photo, 2 last update)
    /// into a ChatContact that has only those three fields set. No rows give an empty list.
    /// </summary>
    [HttpGet]
    [Route("getchatgroups/contactid/{contactid}")]
    public async Task<SelectResponse<List<ChatContact>>> getChatgroupsAsync(long contactid)
    {
        SelectRequest request = new()
        {
            Identity = await GetIdentityAsync()
        };
        var chatContacts = new List<ChatContact>();
        DataTable dt = await _chatManager.GetChatGroupsAsync(request, contactid);

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            object[] item = dt.Rows[i].ItemArray;

            ChatContact contact = new()
            {
                GroupName = item[0].ToString(),
                PhotoUrl = item[1].ToString(),
                MessageLastUpdatedDate = item[2].ToString()
            };

            chatContacts.Add(contact);
        }

        var on = new SelectResponse<List<ChatContact>>
        {
            Result = chatContacts
        };

        return on;
    }

    /// <summary>
    /// Delegates entirely to the manager using the caller's identity.
    /// </summary>
    [HttpGet]
    [Route("getchatcontacts")]
    public async Task<SelectResponse<List<ChatContact>>> GetChatContactsAsync()
    {
        var request = new SelectRequest()
        {
            Identity = await GetIdentityAsync()
        };

        return await _chatManager.GetChatContactsAsync(request);
    }

    /// <summary>
    /// Returns a bare integer instead of a response wrapper, so there is no status or message for a
    /// client to inspect.
    /// </summary>
    [HttpGet]
    [Route("getUnreadChatCount")]
    public async Task<int> getUnreadChatCountAsync()
    {
        var srequest = new SelectRequest()
        {
            Identity = await GetIdentityAsync()
        };

        return await _chatManager.GetChatUnreadCountAsync(srequest);
    }

    /// <summary>
    /// Passes the chat id from the route to the manager's message-info lookup.
    /// </summary>
    [HttpGet]
    [Route("messageinfo/chatid/{chatid}")]
    public async Task<SelectResponse<Chat>> messageinfoAsync(string chatid)
    {
        var srequest = new SelectRequest()
        {
            Identity = await GetIdentityAsync()
        };

        return await _chatManager.messageinfoAsync(srequest, chatid);
    }

    /// <summary>
    /// obj is the request-side ChatGroup type, while the response carries the info-side ChatGroup.
    /// Any exception becomes a "500" error holding the exception message.
    /// </summary>
    [HttpPost]
    [Route("savechatgroup")]
    public async Task<ActionResponse<ChatGroup>> SaveChatGroupAsync(TelroNex.Chats.Requests.ChatGroup obj)
    {
        try
        {
            var request = new ActionRequest()
            {
                Identity = await GetIdentityAsync()
            };

            return await _chatManager.SaveChatGroupAsync(request, obj);
        }
        catch (Exception ex)
        {
            return ActionResponse<ChatGroup>.CreateErrorResponse("500", ex.Message.ToString());
        }
    }

    /// <summary>
    /// Saves a message and, only on success, broadcasts it through the hub as a MessageDetails
    /// packet. Any exception becomes a "500" error response.
    /// </summary>
    [HttpPost]
    [Route("savechat")]
    public async Task<ActionResponse<Chat>> SendMessageAsync(TelroNex.Chats.Requests.Chat obj)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            // Derived from the same identity so that the follow-up group lookup runs as the same
            // caller.
            SelectRequest srequest = SelectRequest.FromRequest(request);

            ActionResponse<Chat> res = await _chatManager.SaveChatAsync(request, obj);

            if (res.Status == ResponseStatus.Success)
            {
                // The packet is built from the saved Chat returned by the manager, not from the
                // posted request, so ids and fields set during saving are included.
                MessageDetails packet = _chatManager.InfoToPacketsAsync(res.Result);
                packet.SessionId = request.Identity.SessionId;
                // The group is looked up to choose which name and photo go into the packet. If it
                // is not found, the packet is sent without IsPrivate, GroupName or a photo being
                // set here.
                SelectResponse<ChatGroup> groupInfo = await _chatManager.GetChatGroupAsync(srequest, res.Result.ChatGroupId);
                if (groupInfo.Result != null)
                {
                    packet.IsPrivate = groupInfo.Result.IsPrivate;
                    // In a private chat, the recipient is shown the sender's own photo. In a group
                    // chat, the group's name and photo are used instead.
                    if (groupInfo.Result.IsPrivate == true)
                    {
                        packet.ToUserPhotoUrl = request.Identity.PhotoUrl;
                    }
                    else
                    {
                        packet.GroupName = groupInfo.Result.GroupName;
                        packet.ToUserPhotoUrl = groupInfo.Result.PhotoUrl;
                    }
                }

                string huburl = ConfigurationRegistry.Configuration["currenturl"] + "chathub";
                HubConnection hubConnection = HubHelper.GetHubConnection(huburl);
                // Fire-and-forget: the HTTP response is returned whether or not the hub delivers
                // the packet.
                _ = hubConnection.InvokeAsync("SendPrivateMessage", packet);
            }

            // A successful save is rewrapped with a fixed message; any other status returns the
            // manager's response as it came.
            return res.Status == ResponseStatus.Success ? ActionResponse<Chat>.CreateSuccessResponse("Message sent successfully", res.Result) : res;
        }
        catch (Exception ex)
        {
            return ActionResponse<Chat>.CreateErrorResponse("500", ex.Message.ToString());
        }
    }

    /// <summary>
    /// Only the manager's Result is copied into a new response, so the manager's status and message
    /// do not reach the client.
    /// </summary>
    [HttpPost]
    [Route("mutenotification/chatgroupid/{chatgroupid}")]
    public async Task<ActionResponse<ChatRecipient>> MuteNotificationAsync(long chatgroupid)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            ActionResponse<ChatRecipient> res = await _chatManager.MuteNotificationAsync(request, chatgroupid);

            return new ActionResponse<ChatRecipient>()
            {
                Result = res.Result
            };
        }
        catch (Exception ex)
        {
            return ActionResponse<ChatRecipient>.CreateErrorResponse("500", ex.Message);
        }
    }

    /// <summary>
    /// The body must carry "Recipients" and "Messages" entries whose text is JSON: a list of
    /// dictionaries and a list of strings. A missing key or invalid JSON throws, and the catch
    /// turns that into a "500" error.
    /// </summary>
    [HttpPost]
    [Route("multiforward")]
    public async Task<ActionResponse<List<ChatContact>>> MultiForwardAsync(ExpandoObject data)
    {
        try
        {
            IDictionary<string, object> dictObj = data;
            List<Dictionary<string, object>> recipients = JsonHelper.DeserializeJson<List<Dictionary<string, object>>>(dictObj["Recipients"].ToString());
            List<string> messages = JsonHelper.DeserializeJson<List<string>>(dictObj["Messages"].ToString());

            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            // The response is marked success with a fixed message no matter what status the
            // manager returns; only its Result is passed on.
            ActionResponse<List<ChatContact>> res = await _chatManager.MultipleForwardAsync(request, recipients, messages);
            return new ActionResponse<List<ChatContact>>()
            {
                Message = "success",
                Status = ResponseStatus.Success,
                Result = res.Result
            };
        }
        catch (Exception error)
        {
            return ActionResponse<List<ChatContact>>.CreateErrorResponse("500", error.Message);
        }
    }

    /// <summary>
    /// Stars each id under the "Messages" key one at a time, in array order. If a call throws, the
    /// stars already applied stay and the client receives a "500" error instead of the partial
    /// list.
    /// </summary>
    [HttpPost]
    [Route("multistar")]
    public async Task<ActionResponse<List<Chat>>> MultiStarAsync(IDictionary<string, string[]> MessageArray)
    {
        try
        {
            var result = new List<Chat>();

            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            string[] chats = MessageArray["Messages"];

            foreach (string chatid in chats)
            {
                var chatInfo = await _chatManager.StarMessageAsync(request, chatid, request.Identity.UserId);
                // The manager's Result is added without a null check, so the list can hold null
                // entries for ids that produced no result.
                result.Add(chatInfo.Result);
            }

            return new ActionResponse<List<Chat>>()
            {
                Result = result,
                Message = "success",
                Status = ResponseStatus.Success
            };
        }
        catch (Exception error)
        {
            return ActionResponse<List<Chat>>.CreateErrorResponse("500", error.Message);
        }
    }

    /// <summary>
    /// Reads ids under the lowercase "messages" key, unlike multistar, and deletes each one for the
    /// caller. The per-message results are discarded, and success is reported once the loop
    /// finishes without an exception.
    /// </summary>
    [HttpPost]
    [Route("multidelete")]
    public async Task<ActionResponse<Chat>> MultiDeleteAsync(IDictionary<string, string[]> MessageArray)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            string[] chats = MessageArray["messages"];

            foreach (string chatid in chats)
            {
                _ = await _chatManager.DeleteMessageAsync(request, chatid, request.Identity.UserId);
            }

            return new ActionResponse<Chat>()
            {
                Message = "success",
                Status = ResponseStatus.Success
            };
        }
        catch (Exception error)
        {
            return ActionResponse<Chat>.CreateErrorResponse("500", error.Message);
        }
    }

    /// <summary>
    /// The manager's whole response is nested as the Result of a new response, so the client finds
    /// the real status one level down.
    /// </summary>
    [HttpPost]
    [Route("updateadminstatus/chatgroupid/{chatgroupid}/recipientid/{recipientid}/isadmin/{isadmin}")]
    public async Task<ActionResponse> UpdateAdminSatusAsync(long chatGroupId, long recipientId, bool isadmin)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            ActionResponse res = await _chatManager.UpdateAdminStatusAsync(request, chatGroupId, recipientId, isadmin);

            return new ActionResponse()
            {
                Result = res
            };
        }
        catch (Exception error)
        {
            return ActionResponse.CreateErrorResponse("500", error.Message);
        }
    }

    /// <summary>
    /// The message is deleted on behalf of the authenticated user id taken from the identity.
    /// </summary>
    [HttpPost]
    [Route("deletemessage/chatid/{chatid}/fromuserid/{fromuserid}")]
    public async Task<ActionResponse<Chat>> DeleteMessageAsync(string chatId, long fromuserId)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            ActionResponse<Chat> res = await _chatManager.DeleteMessageAsync(request, chatId, request.Identity.UserId);

            return res;
        }
        catch (Exception ex)
        {
            return ActionResponse<Chat>.CreateErrorResponse("500", ex.Message.ToString());
        }
    }

    /// <summary>
    /// Removing a participant is done by looking up that recipient's row in the group and passing
    /// its ChatRecipientId to the block-or-unblock call. Other members are then notified through
    /// the hub.
    /// </summary>
    [HttpPost]
    [Route("removeparticipant/chatgroupid/{chatgroupid}/recipientid/{recipientid}")]
    public async Task<ActionResponse> RemoveParticipantAsync(long chatGroupId, long recipientId)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };
            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<ChatRecipient> chatRecipientInfo = await _chatManager.GetChatRecipientAsync(srequest, chatGroupId, recipientId);
            // If the recipient is not in the group, or the block call does not succeed, the flow
            // falls through to the same "No Records Found" error.
            if (chatRecipientInfo.Result != null)
            {
                ActionResponse<ChatRecipient> resultInfo = await _chatManager.BlockUserOrUnblockAsync(request, chatRecipientInfo.Result.ChatRecipientId);
                if (resultInfo.Status == ResponseStatus.Success)
                {
                    string huburl = ConfigurationRegistry.Configuration["currenturl"] + "chathub";
                    HubConnection hubConnection = HubHelper.GetHubConnection(huburl);
                    // Sends the caller's session id along with the group and recipient, so the hub
                    // receives which session triggered the removal.
                    _ = hubConnection.InvokeAsync("RemoveParticipants", request.Identity.SessionId, chatGroupId, recipientId);

                    return ActionResponse.CreateSuccessResponse("Updated", resultInfo.Result);
                }
            }

            return ActionResponse.CreateErrorResponse("500", "No Records Found");
        }
        catch (Exception ex)
        {
            return ActionResponse.CreateErrorResponse("500", ex.Message.ToString());
        }
    }

    /// <summary>
    /// The chat is cleared for the authenticated user from the identity. The manager's typed
    /// response is nested as the Result of a success response, whatever its own status.
    /// </summary>
    [HttpPost]
    [Route("clearchat/chatgroupid/{chatgroupid}/fromuserid/{fromuserid}")]
    public async Task<ActionResponse> ClearChatAsync(long chatgroupId, long fromUserId)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            ActionResponse<Chat> result = await _chatManager.ClearChatAsync(request, chatgroupId, request.Identity.UserId);
            return ActionResponse.CreateSuccessResponse("Cleared Sucessfully", result);
        }
        catch (Exception ex)
        {
            return ActionResponse.CreateErrorResponse("500", ex.Message);
        }
    }

    /// <summary>
    /// Delegates deletion to the manager using only chatid.
    /// </summary>
    [HttpPost]
    [Route("deleteforeveryone/chatid/{chatid}/chatgroupid/{chatgroupid}")]
    public async Task<ActionResponse<Chat>> DeleteForEveryOneAsync(string chatid, long chatgroupid)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            return await _chatManager.DeleteForEveryOneAsync(request, chatid);
        }
        catch (Exception ex)
        {
            return ActionResponse<Chat>.CreateErrorResponse("500", ex.Message.ToString());
        }
    }

    /// <summary>
    /// The new text arrives as a route segment, so it must be URL-encoded by the client and cannot
    /// contain unescaped slashes.
    /// </summary>
    [HttpPost]
    [Route("editmessage/chatid/{chatid}/message/{message}")]
    public async Task<ActionResponse<Chat>> EditmessageAsync(string chatid, string message)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            return await _chatManager.EditMessageAsync(request, chatid, message);
        }
        catch (Exception ex)
        {
            return ActionResponse<Chat>.CreateErrorResponse("500", ex.Message.ToString());
        }
    }

    /// <summary>
    /// Saves the draft text taken from the route for this group. As with mute, only the manager's
    /// Result is copied into the returned response.
    /// </summary>
    [HttpPost]
    [Route("draftMessage/chatgroupid/{chatgroupid}/message/{message}")]
    public async Task<ActionResponse<ChatRecipient>> draftMessageAsync(string message, long chatgroupid)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            ActionResponse<ChatRecipient> result = await _chatManager.draftMessageAsync(request, message.ToString(), chatgroupid);

            return new ActionResponse<ChatRecipient>()
            {
                Result = result.Result
            };
        }
        catch (Exception error)
        {
            return ActionResponse<ChatRecipient>.CreateErrorResponse("500", error.Message);
        }
    }

    /// <summary>
    /// The star is applied for the authenticated user id from the identity.
    /// </summary>
    [HttpPost]
    [Route("starmessage/chatid/{chatid}/currentUser/{currentUser}")]
    public async Task<ActionResponse<Chat>> starmessageAsync(string chatId, long currentUser)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            return await _chatManager.StarMessageAsync(request, chatId, request.Identity.UserId);
        }
        catch (Exception error)
        {
            return ActionResponse<Chat>.CreateErrorResponse("500", error.Message.ToString());
        }
    }

    /// <summary>
    /// Renames a group and broadcasts the updated group to the hub, sending the caller's session id
    /// with it.
    /// </summary>
    [HttpPost]
    [Route("changegroupname/chatgroupid/{chatgroupid}/groupname/{groupname}")]
    public async Task<ActionResponse<ChatGroup>> changeGroupNameAsync(long chatGroupId, string groupName)
    {
        try
        {
            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            ActionResponse<ChatGroup> res = await _chatManager.ChangeGroupNameAsync(request, chatGroupId, groupName);

            // This checks that the response object exists; its Result is then read directly to
            // build the broadcast copy.
            if (res != null)
            {
                string huburl = ConfigurationRegistry.Configuration["currenturl"] + "chathub";
                HubConnection hubConnection = HubHelper.GetHubConnection(huburl);
                // The broadcast uses the request-side ChatGroup type, populated field by field
                // from the saved group.
                TelroNex.Chats.Requests.ChatGroup chatGroup = new()
                {
                    ChatGroupId = res.Result.ChatGroupId,
                    GroupName = res.Result.GroupName,
                    IsPrivate = res.Result.IsPrivate,
                    PhotoUrl = res.Result.PhotoUrl,
                    LastMessage = res.Result.LastMessage,
                    MessageLastUpdatedDate = res.Result.MessageLastUpdatedDate
                };

                _ = hubConnection.InvokeAsync("OnGroupNameChanged", chatGroup, request.Identity.SessionId);
            }

            return res;
        }
        catch (Exception ex)
        {
            return ActionResponse<ChatGroup>.CreateErrorResponse("500", ex.Message.ToString());
        }
    }

    /// <summary>
    /// Stores the first uploaded form file as the group's new photo and broadcasts the new path. If
    /// no file is uploaded, reading files[0] throws and the catch returns a "500" error.
    /// </summary>
    [HttpPost]
    [Route("profilechange/chatgroupid/{chatgroupid}")]
    public async Task<ActionResponse> ProfileChangeAsync(long chatgroupid)
    {
        try
        {
            IFileHelper filehelper = DependencyConfig.Resolve<IFileHelper>();

            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };

            IFormFileCollection files = HttpContext.Request.Form.Files;
            IFormFile file = files[0];
            // The file is saved under the caller's tenant, and the returned virtual path is what
            // gets stored on the group and sent to clients.
            string virtualpath = await filehelper.SaveFileFromFormAsync(file, request.Identity.TenantId);

            ActionResponse<ChatGroup> res = await _chatManager.ChangeProfileImageAsync(request, chatgroupid, virtualpath);

            // Success is judged by a non-null Result, not by the response status.
            if (res.Result != null)
            {
                string huburl = ConfigurationRegistry.Configuration["currenturl"] + "chathub";
                HubConnection hubConnection = HubHelper.GetHubConnection(huburl);
                // Only the id and photo path are filled in, because this broadcast is meant to
                // change just the image.
                TelroNex.Chats.Requests.ChatGroup chatGroup = new()
                {
                    ChatGroupId = chatgroupid,
                    PhotoUrl = virtualpath
                };

                _ = hubConnection.InvokeAsync("ChangeProfileImage", chatGroup, request.Identity.SessionId);

                return ActionResponse.CreateSuccessResponse("", virtualpath);
            }

            return ActionResponse.CreateErrorResponse("", "failed to Update");
        }
        catch (Exception error)
        {
            return ActionResponse.CreateErrorResponse("500", error.Message);
        }
    }

    /// <summary>
    /// Saves each uploaded file as its own chat message in the group, then broadcasts every saved
    /// message to the hub. Any exception, including one from reading the form, is returned with
    /// code "417".
    /// </summary>
    [HttpPost]
    [Route("savechatattachments/touserid/{touserid}/chatgroupId/{chatgroupId}/messagetype/{messagetype}/fromusername/{fromusername}")]
    public async Task<ActionResponse<List<Chat>>> SaveChatAndAttachmentsAsync(long toUserId, long chatGroupId, int messageType, string fromUserName)
    {
        try
        {
            IFileHelper _filehelper = DependencyConfig.Resolve<IFileHelper>();

            ActionRequest request = new()
            {
                Identity = await GetIdentityAsync()
            };
            SelectRequest srequest = SelectRequest.FromRequest(request);
            List<Chat> chatMessages = new();
            string oldmessage = "";
            var files = HttpContext.Request.Form.Files;
            // The caption is the name of the first form key, not its value. If the form has no
            // keys, this indexing throws.
            string msg = HttpContext.Request.Form.Keys.ToList()[0];

            for (int i = 0; i < files.Count; i++)
            {
                IFormFile file = files[i];
                string virtualPath = await _filehelper.SaveFileFromFormAsync(file, request.Identity.TenantId);

                // Only the first file carries the caption; later ones get the literal text "null".
                // With three files and caption "hi", the messages become "hi", "null", "null". An
                // empty caption matches the initial oldmessage, so even the first file gets
                // "null".
                if (oldmessage == msg)
                {
                    msg = "null";
                }
                oldmessage = msg;

                TelroNex.Chats.Requests.Chat chat = new()
                {
                    ChatGroupId = chatGroupId,
                    FromUserId = request.Identity.UserId,
                    ToUserId = toUserId,
                    FileType = file.ContentType,
                    FilePath = virtualPath,
                    FileName = file.FileName,
                    Message = msg,
                    MessageType = messageType,
                    FromUserName = fromUserName
                };

                // Messages whose save returns no Result are left out of both the returned list and
                // the broadcast. Files already stored on disk are not removed in that case.
                ActionResponse<Chat> response = await _chatManager.SaveChatAsync(request, chat);
                if (response.Result != null)
                {
                    chatMessages.Add(response.Result);
                }
            }

            // Starts as a blank group with id 0, so the first loop iteration fetches the real
            // group. One lookup then serves every message, since all share chatGroupId.
            ChatGroup groupInfo = new();

            foreach (Chat chats in chatMessages)
            {
                // If the lookup returned null, groupInfo stays null and the lookup is repeated for
                // each later message.
                if (groupInfo == null || groupInfo.ChatGroupId == 0)
                {
                    SelectResponse<ChatGroup> res = await _chatManager.GetChatGroupAsync(srequest, chats.ChatGroupId);
                    groupInfo = res.Result;
                }

                MessageDetails packet = _chatManager.InfoToPacketsAsync(chats);
                packet.SessionId = request.Identity.SessionId;

                if (groupInfo != null)
                {
                    packet.IsPrivate = groupInfo.IsPrivate;
                    if (groupInfo.IsPrivate == true)
                    {
                        packet.ToUserPhotoUrl = request.Identity.PhotoUrl;
                    }
                    else
                    {
                        packet.GroupName = groupInfo.GroupName;
                        packet.ToUserPhotoUrl = groupInfo.PhotoUrl;
                    }
                }

                // One hub send per saved message, each started without awaiting, so a client may
                // receive them in any order.
                string huburl = ConfigurationRegistry.Configuration["currenturl"] + "chathub";
                HubConnection hubConnection = HubHelper.GetHubConnection(huburl);
                _ = hubConnection.InvokeAsync("SendPrivateMessage", packet);
            }

            return ActionResponse<List<Chat>>.CreateSuccessResponse("Attachments saved", chatMessages);
        }
        catch (Exception ex)
        {
            return ActionResponse<List<Chat>>.CreateErrorResponse("417", ex.Message);
        }
    }

    /// <summary>
    /// Toggles the block state on the caller's own recipient row in the group. It is found by
    /// matching RecipientId to the caller's user id.
    /// </summary>
    [HttpPost]
    [Route("blockUser/chatgroupid/{chatgroupid}")]
    public async Task<ActionResponse<ChatRecipient>> BlockOrUnblockUserAsync(long chatgroupid)
    {
        try
        {
            ChatRecipient result = new();
            ActionRequest arequest = new()
            {
                Identity = await GetIdentityAsync()
            };

            SelectRequest srequest = SelectRequest.FromRequest(arequest);

            SelectResponse<List<ChatRecipient>> chatrecipients = await _chatManager.GetChatRecipientsbyChatGroupIdAsync(srequest, chatgroupid);

            if (chatrecipients.Result != null && chatrecipients.Result.Count > 0)
            {
                // If the caller has no row in this group, FirstOrDefault yields null. The next
                // line then throws, and the catch returns code "501".
                ChatRecipient currentChatrecipient = chatrecipients.Result.Where(x => x.RecipientId == arequest.Identity.UserId).FirstOrDefault();

                ActionResponse<ChatRecipient> info = await _chatManager.BlockUserOrUnblockAsync(arequest, currentChatrecipient.ChatRecipientId);
                result = info.Result;

                if (result != null)
                {
                    return new ActionResponse<ChatRecipient>()
                    {
                        Result = result
                    };
                }
            }

            // Reached when the group has no recipients or the block call gives no Result.
            return ActionResponse<ChatRecipient>.CreateErrorResponse("504", "No Records Found");
        }
        catch (Exception ex)
        {
            return ActionResponse<ChatRecipient>.CreateErrorResponse("501", ex.Message);
        }
    }

    /// <summary>
    /// Relays a disconnect to the hub using the connection, user and tenant ids from the route, but
    /// only when an identity can be resolved.
    /// </summary>
    [HttpPost]
    [Route("userdisconnected/userid/{userid}/tenantid/{tenantid}/connectionId/{connectionid}")]
    public async Task<ActionResponse> UserDisConnected(string connectionId, long UserId, long TenantId)
    {
        var request = new SelectRequest()
        {
            Identity = await GetIdentityAsync()
        };

        if (request.Identity == null)
        {
            // The text is passed as the first argument, the one other actions fill with a code
            // such as "500", and the message is left empty.
            return ActionResponse.CreateErrorResponse("User Authentication Failed", "");
        }

        string huburl = ConfigurationRegistry.Configuration["currenturl"] + "chathub";
        HubConnection hubConnection = HubHelper.GetHubConnection(huburl);
        // The route values are forwarded as they are, not taken from the resolved identity.
        _ = hubConnection.InvokeAsync("UserDisconnected", connectionId, UserId, TenantId);
        return ActionResponse.CreateSuccessResponse("UserDisconnected");
    }
}
