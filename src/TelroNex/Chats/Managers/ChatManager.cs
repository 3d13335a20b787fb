/*
 * Stores and reads chat groups, each member's recipient row, and the chat messages themselves.
 * Groups and recipient rows go through _repository, and messages go through _nsRepository.
 * SaveChatAsync is the main write path: it finds or creates a private group for the sender and
 * receiver, saves the message, then alerts the other members and copies the latest text onto their
 * recipient rows. Read and delivery progress lives on each message as "|"-joined user id strings,
 * and the read or delivered date is stamped once every non-blocked member other than the sender
 * appears in that string. Most lookups AND their condition onto the filter already on the request
 * and store the result back, so a request reused across calls carries earlier conditions into
 * later lookups. Block, mute, draft and last-message state belong to one member of one group and
 * are kept on that member's recipient row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using TelroNex.Chats.Entities;
using TelroNex.Chats.Infos;
using Ellano.Dependency;
using TelroNex.Chats.Packets;
using System.Collections;
using Ellano.Platform.Communications.Core;
using Microsoft.AspNetCore.SignalR.Client;
using Ellano.Core;
using System.Data;
using Newtonsoft.Json;
using Ellano.Configurations;
using Ellano.Platform.Membership;
using Ellano.Platform.Membership.Managers;
namespace TelroNex.Chats.Managers
{
    public class ChatManager : BaseManager, IChatManager
    {
        /// <summary>
        /// Returns the private group shared by two users, or creates it. The lookup matches the
        /// pair in either order, so (5, 9) and (9, 5) resolve to the same group.
        /// </summary>
        public async Task<SelectResponse<ChatGroup>> GetOrCreateChatGroupAsync(ActionRequest request,long recipient1,long recipient2)
        {
            // The select request shares the action request's identity, and the lookup filter is
            // stored on it.
            var srequest = SelectRequest.FromRequest(request);
            var groupInfo = await GetChatGroupAsync(srequest,recipient1,recipient2);
            // A null Result means no group holds this pair in either order, so a new private group
            // is built.
            if(groupInfo.Result == null)
            {
                // The group row and both member rows are written inside one transaction, so a
                // failure part-way through leaves no group without members.
                using(var requestTrans = await request.BeginTransactionAsync())
                {
                // Recipient1 and Recipient2 keep the pair on the group row itself, and the pair
                // lookups match on those two columns.
                var req = new Requests.ChatGroup
                {
                 Recipient1 = recipient1,
                 Recipient2 = recipient2,
                 IsPrivate = true
                 };
                 // SaveChatGroupAsync writes a member row for each entry in Users after the group
                 // row is saved. Whichever entry equals the caller's own user id is made admin
                 // there.
                 req.Users = new List<Requests.ChatRecipient>(){
                 new Requests.ChatRecipient
                 {
                     // Only RecipientId is set. SaveChatRecipientAsync therefore writes defaults
                     // for mute, block, draft and last message on these rows.
                     RecipientId = recipient1
                 },
                 new Requests.ChatRecipient
                 {
                     RecipientId = recipient2
                 }
                 };
                  var result = await SaveChatGroupAsync(request,req);
                  // The commit happens only when this method opened the transaction. Inside an
                  // outer transaction, the caller decides when to commit.
                  if(requestTrans.StartedLocal)
                  await request.CommitTransactionAsync();
                  // result.Result is the group reloaded after the save. It carries the new
                  // ChatGroupId that SaveChatAsync then puts on the message.
                  return SelectResponse<ChatGroup>.CreateSuccessResponse("Chat Group Created !",result.Result,1);
                }
            }else
            {
                // An existing group is passed back as it came from the lookup, including that
                // response's own message and count.
                return groupInfo;
            }
        }
        /// <summary>
        /// Inserts or updates a group and then upserts a member row for each entry in obj.Users. An
        /// unknown or zero ChatGroupId creates a new group.
        /// </summary>
        public async Task<ActionResponse<ChatGroup>> SaveChatGroupAsync(ActionRequest request, Requests.ChatGroup obj)
        {
            var srequest = SelectRequest.FromRequest(request);
            // An unknown or zero ChatGroupId gives a null entity here, and the block below creates
            // a fresh one.
            var chatGroupEntity = await _repository.GetAsync<ChatGroupEntity>(srequest,obj.ChatGroupId);
            if (chatGroupEntity == null)
            {
                // PhotoUrl and the initial MessageLastUpdatedDate are set only when the group is
                // created. Later photo changes go through ChangeProfileImageAsync. The date uses
                // the "yyyy/MM/dd HH:mm:ss" UTC text format that every group and recipient
                // timestamp in this class shares.
                chatGroupEntity = new ChatGroupEntity()
                {
                    __IsNewEntity = true,
                    MessageLastUpdatedDate = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss"),
                    PhotoUrl = obj.PhotoUrl
                };
            }
            // These fields are overwritten on every save, so an update must send the group's
            // current name, privacy, status and pair even when they are unchanged.
            chatGroupEntity.GroupName = obj.GroupName;
            chatGroupEntity.IsPrivate = obj.IsPrivate;
            // An empty LastMessage keeps the stored one. This lets a plain rename leave the
            // preview text alone.
            if(!string.IsNullOrEmpty(obj.LastMessage))
            chatGroupEntity.LastMessage = obj.LastMessage;
            chatGroupEntity.statusid = obj.StatusId;
            chatGroupEntity.Recipient1 = obj.Recipient1;
            chatGroupEntity.Recipient2 = obj.Recipient2;
            // An empty MessageLastUpdatedDate keeps the stored date, which drives the conversation
            // list order in GetChatsAsync(request).
            if (!string.IsNullOrEmpty(obj.MessageLastUpdatedDate))
                chatGroupEntity.MessageLastUpdatedDate = obj.MessageLastUpdatedDate;
            var res = await _repository.SaveAsync(request, chatGroupEntity);
            // The saved entity supplies __Id, and the reload below uses that id.
            chatGroupEntity = res.Result;

            // The group is reloaded so the response and the member rows use the stored
            // ChatGroupId.
            var response = await GetChatGroupAsync(srequest, chatGroupEntity.__Id);
            // Member rows are written only when the reload finds the group with a nonzero id.
            // Otherwise the response carries whatever the reload returned.
            if (response.Result != null&&response.Result.ChatGroupId!=0)
            {
                // obj.Users must not be null, because every save walks it, including saves of an
                // existing group.
                foreach (var userreq in obj.Users)
                {
                    // The caller becomes admin of a group they save. The other entries keep the
                    // IsAdmin value they were sent with.
                    if (request.Identity.UserId == userreq.RecipientId)
                    {
                        userreq.IsAdmin = true;
                    }
                    userreq.ChatGroupId = response.Result.ChatGroupId;
                    // SaveChatRecipientAsync matches on RecipientId and ChatGroupId. Saving the
                    // same group again updates the existing member rows and does not add new ones.
                    await SaveChatRecipientAsync(request, userreq);
                }

            }

            return ActionResponse<ChatGroup>.CreateSuccessResponse("ChatGroup saved", response.Result);
        }
        /// <summary>
        /// Finds one group by primary key. The condition is ANDed onto any filter already on the
        /// request.
        /// </summary>
        public async Task<SelectResponse<ChatGroup>> GetChatGroupAsync(SelectRequest request, long ChatGroupId)
        {
            Exp exp = Exp.Eq(ChatGroup.Property.ChatGroupId.ToString(), ChatGroupId);

            exp = (request.Filter() == null) ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await base.GetSingleAsync<ChatGroup>(request);
        }
        /// <summary>
        /// Changes only the group photo and returns the reloaded group. The group must exist,
        /// because its PhotoUrl is set without a null check.
        /// </summary>
        public async Task<ActionResponse<ChatGroup>> ChangeProfileImageAsync(ActionRequest request,long chatGroupId,string photoUrl)
        {
            var srequest = SelectRequest.FromRequest(request);
            var chatGroupEntity = await _repository.GetAsync<ChatGroupEntity>(srequest,chatGroupId);
            chatGroupEntity.PhotoUrl = photoUrl;
            var resl = await _repository.SaveAsync<ChatGroupEntity>(request, chatGroupEntity);
            // A repository error gives an error response with an empty code and the message
            // "failed".
            if(resl.Status == ResponseStatus.Error){
                return ActionResponse<ChatGroup>.CreateErrorResponse("","failed");
            }
            var res = await GetChatGroupAsync(srequest, chatGroupId);
            return ActionResponse<ChatGroup>.CreateSuccessResponse("",res.Result);

        }
        /// <summary>
        /// Finds one group by exact name. SaveChatGroupAsync does not check name uniqueness, so
        /// GetSingleAsync decides which group is returned when several share a name.
        /// </summary>
        public async Task<SelectResponse<ChatGroup>> GetChatGroupAsync(SelectRequest request,string GroupName)
        {
             Exp exp = Exp.Eq(ChatGroup.Property.GroupName.ToString(), GroupName);

             exp = (request.Filter() == null) ? exp : request.Filter() & exp;

             request.Filter(exp);
             return await base.GetSingleAsync<ChatGroup>(request);
        }

        /// <summary>
        /// Lists the non-private groups, which are the named multi-member chats, within whatever
        /// filter the request already holds.
        /// </summary>
        public async Task<SelectResponse<List<ChatGroup>>> GetChatGroupsAsync(SelectRequest request)
        {
            Exp exp = Exp.Eq(ChatGroup.Property.IsPrivate.ToString(),false);

            exp = (request.Filter() == null) ? exp : request.Filter() & exp;
            request.Filter(exp);
             return await base.GetListAsync<ChatGroup>(request);
        }

        /// <summary>
        /// Lists private groups, the two-user chats created by GetOrCreateChatGroupAsync.
        /// </summary>
        public async Task<SelectResponse<List<ChatGroup>>> GetPrivateChatGroupsAsync(SelectRequest request)
        {
            Exp exp = Exp.Eq(ChatGroup.Property.IsPrivate.ToString(),true);

            exp = (request.Filter() == null) ? exp : request.Filter() & exp;
            request.Filter(exp);
             return await base.GetListAsync<ChatGroup>(request);
        }
        /// <summary>
        /// Returns the id of an existing private group holding the same two recipients as the
        /// request, or 0 when none matches.
        /// </summary>
        public async Task<long> IsNewGroupAsync(ActionRequest request,Requests.ChatGroup group)
        {
            // A fresh request with a null transaction and only the caller's identity means no
            // earlier filter narrows the scan, and it runs outside the caller's transaction.
            var srequest = new SelectRequest(null)
            {
                Identity = request.Identity
            };
            long groupId=0;
            var groups = await GetPrivateChatGroupsAsync(srequest);
            if(groups!=null){
            foreach(var groupdata in groups.Result){
                // A group matches when each of its two recipients is one of the requested pair.
                // For example, a stored (9, 5) matches a request (5, 9). If several groups match,
                // the last one in the list wins.
                if((groupdata.Recipient1==group.Recipient1||groupdata.Recipient1==group.Recipient2)&&(groupdata.Recipient2==group.Recipient1||groupdata.Recipient2==group.Recipient2)){
                    groupId = groupdata.ChatGroupId;
                }
            }
            }
           return groupId;
        }
        /// <summary>
        /// Sets a group's preview text and its last-updated time in one transaction. An unknown id
        /// creates a new group row that holds only these two fields.
        /// </summary>
        public async Task<ActionResponse> UpdateLastMessageAsync(ActionRequest request,long chatGroupId,string message)
        {
            using( var requestTrans = await request.BeginTransactionAsync())
            {
            var srequest = SelectRequest.FromRequest(request);

            // The entity is loaded inside the transaction, so the read and the write below share
            // it.
            var chatEntity = await _repository.GetAsync<ChatGroupEntity>(srequest,chatGroupId);

            if(chatEntity == null)
            {
                chatEntity = new ChatGroupEntity()
                {
                    __IsNewEntity = true
                };
            }
           // message must not be null, because it is trimmed before any check.
           message = message.Trim();

            // A message wrapped in the same marker at both ends has every occurrence of that
            // marker turned into a space, inner ones included. For example, "*hi*" becomes " hi "
            // and "*a*b*" becomes " a b ". A lone "*" both starts and ends with the marker and
            // becomes " ".
            if(message.StartsWith('*') && message.EndsWith('*'))
                {
                    message = message.Replace('*', ' ');
                    message = message.Replace('*', ' ');
                }
                else if(message.StartsWith('_') && message.EndsWith('_'))
                {
                    message = message.Replace('_', ' ');
                    message = message.Replace('_', ' ');
                }
                else if(message.StartsWith('~') && message.EndsWith('~'))
                {
                    message = message.Replace('~', ' ');
                    message = message.Replace('~', ' ');
                }
            chatEntity.LastMessage = message;
            // The time is UTC in the "yyyy/MM/dd HH:mm:ss" format. It is written as text and is
            // not parsed back here.
            chatEntity.MessageLastUpdatedDate = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss");
           
            var resp = await _repository.SaveAsync(request,chatEntity);
             // The commit happens only when this call opened the transaction, matching
             // GetOrCreateChatGroupAsync.
             if(requestTrans.StartedLocal)
             await request.CommitTransactionAsync();

            }
            return ActionResponse.CreateSuccessResponse("updated");
        }
         /// <summary>
         /// Renames a group and returns the reloaded group. A missing group gives "no record
         /// found", and a repository error gives "failed".
         /// </summary>
         public async Task<ActionResponse<ChatGroup>> ChangeGroupNameAsync(ActionRequest request,long chatGroupId,string groupName)
        {
            var srequest = SelectRequest.FromRequest(request);
            var res = await _repository.GetAsync<ChatGroupEntity>(srequest,chatGroupId);
            if(res!=null){
            res.GroupName = groupName;
             var result = await _repository.SaveAsync<ChatGroupEntity>(request, res);
            if(result.Status == ResponseStatus.Error){
                return ActionResponse<ChatGroup>.CreateErrorResponse("","failed");
            }
            var groupinfo = await GetChatGroupAsync(srequest, chatGroupId);
            return ActionResponse<ChatGroup>.CreateSuccessResponse("sucess",groupinfo.Result);
            }
            return ActionResponse<ChatGroup>.CreateErrorResponse("","no record found");
        }

        /// <summary>
        /// Resolves a group two ways. Public groups are found by name alone and the recipient ids
        /// are ignored. Private groups are found by the two recipients in either order.
        /// </summary>
        public async Task<SelectResponse<ChatGroup>> GetChatGroupAsync(SelectRequest request,long Recipient1,long Recipient2,bool isprivate,string groupname)
        {
            
              if (!isprivate)
            {

                 var chatgroupinfo = await GetChatGroupAsync(request, groupname);
                if (chatgroupinfo.Result!=null)
                {
                    return chatgroupinfo;
                }
                // A missing public group becomes an error response that carries the name lookup's
                // errors.
                return SelectResponse<ChatGroup>.CreateErrorResponse("No Group Exists", chatgroupinfo.Errors);
            }
            var exp1 = Exp.Eq(ChatGroup.Property.Recipient1.ToString(), Recipient1, "Recipient1_1")& Exp.Eq(ChatGroup.Property.Recipient2.ToString(), Recipient2, "Recipient2_1");
            var exp2 = Exp.Eq(ChatGroup.Property.Recipient2.ToString(), Recipient1, "Recipient2_2")& Exp.Eq(ChatGroup.Property.Recipient1.ToString(), Recipient2, "Recipient2_1");
            var finalexp=exp1|exp2;
            // This filter replaces anything already on the request rather than being ANDed with
            // it, so earlier conditions do not narrow the pair lookup.
            request.Filter(finalexp);

            return await base.GetSingleAsync<ChatGroup>(request);

        }
         /// <summary>
         /// Pair lookup used by GetOrCreateChatGroupAsync. exp1 matches the pair as given and exp2
         /// the pair swapped, so Recipient1 5 and Recipient2 9 find a row stored as (5, 9) or as
         /// (9, 5). Like the overload above, it replaces any earlier filter on the request.
         /// </summary>
         public async Task<SelectResponse<ChatGroup>> GetChatGroupAsync(SelectRequest request,long Recipient1,long Recipient2)
        {
            var exp1 = Exp.Eq(ChatGroup.Property.Recipient1.ToString(), Recipient1, "Recipient1_1")& Exp.Eq(ChatGroup.Property.Recipient2.ToString(), Recipient2, "Recipient2_1");
            var exp2 = Exp.Eq(ChatGroup.Property.Recipient2.ToString(), Recipient1, "Recipient2_2")& Exp.Eq(ChatGroup.Property.Recipient1.ToString(), Recipient2, "Recipient2_1");
            var finalexp=exp1|exp2;
            request.Filter(finalexp);

            return await base.GetSingleAsync<ChatGroup>(request);

        }
        /// <summary>
        /// Refreshes only the group's last-updated time. Unlike UpdateLastMessageAsync, this save
        /// runs without opening a transaction here.
        /// </summary>
        public async Task<ActionResponse> UpdateLastMessagedDateAsync(ActionRequest request,long chatGroupId)
        {

            var srequest = SelectRequest.FromRequest(request);

            var chatEntity = await _repository.GetAsync<ChatGroupEntity>(srequest,chatGroupId);

            if(chatEntity == null)
            {
                chatEntity = new ChatGroupEntity()
                {
                    __IsNewEntity = true
                };
            }
            chatEntity.MessageLastUpdatedDate = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss");
            await _repository.SaveAsync(request,chatEntity);
            return ActionResponse.CreateSuccessResponse("updated");
        }
        /// <summary>
        /// Looks for a recipient row for RecipientId whose CreatedBy is either CreatedBy or
        /// RecipientId itself. It returns that row's group id, or 0 when nothing matches.
        /// </summary>
        public async Task<long> GetChatGroupIdAsync(SelectRequest request,long RecipientId,long CreatedBy)
        {

                Exp exp = Exp.Eq(ChatRecipient.Property.RecipientId.ToString(),RecipientId);

                exp &= Exp.In(ChatRecipient.Property.CreatedBy.ToString(),new long[]{CreatedBy,RecipientId});

                exp = (request.Filter() == null) ? exp : request.Filter() & exp;

                request.Filter(exp);

                var Info = await base.GetSingleAsync<ChatRecipient>(request);
                if(Info.Result == null)
                return 0;
                return Info.Result.ChatGroupId;
        }
         /// <summary>
         /// Forwards each listed message to each listed contact by saving a copy from the caller
         /// through SaveChatAsync. Every copy therefore triggers the same notifications and
         /// last-message updates as a new message.
         /// </summary>
         public async Task<ActionResponse<List<ChatContact>>> MultipleForwardAsync(ActionRequest request,List<Dictionary<string,object>>recipients,List<string>messages)
        {
            var Data=new List<ChatContact>();
            var srequest = SelectRequest.FromRequest(request);
            foreach(var ids in recipients)
            {
                foreach(var chatid in messages){
                // A message id that does not resolve is skipped, and the rest of the forward
                // continues.
                var chatInfo = await GetChatAsync(srequest,chatid);
                if(chatInfo.Result==null)
                continue;
                // Each recipient dictionary must hold "contactId" and "chatGroupId" entries whose
                // text converts to a long. A chatGroupId of 0 makes SaveChatAsync find or create
                // the private group with that contact.
                var req = new Requests.Chat
                {
                    FileName = chatInfo.Result.FileName,
                    FilePath = chatInfo.Result.FilePath,
                    FileType = chatInfo.Result.FileType,
                    FromUserId = request.Identity.UserId,
                    ToUserId = Convert.ToInt64(ids["contactId"].ToString()),
                    ChatGroupId = Convert.ToInt64(ids["chatGroupId"].ToString())
                };
                // A file message is forwarded with its file name as the text, so previews and
                // reminders show the name.
                if(chatInfo.Result.FilePath!=null){
                    req.Message = chatInfo.Result.FileName;
                }
                else{
                    req.Message = chatInfo.Result.Message;
                }
                req.MessageType=chatInfo.Result.MessageType;
                var res = await SaveChatAsync(request,req);
                // Data collects one contact entry per group. When several messages go to the same
                // group, the entry keeps the first forwarded text.
                var iscontains = Data.Any(x => x.ChatGroupId == res.Result.ChatGroupId);
                ChatContact saveData = new ChatContact();
                saveData.ChatGroupId = req.ChatGroupId;
                saveData.ContactId = req.ToUserId;
                saveData.LastMessage = req.Message;
                if (!iscontains)
                {
                    Data.Add(saveData);
                }
                }
            }
           // The response is filled in directly with the message "saved" and the collected
           // contacts.
           var result = new ActionResponse<List<ChatContact>>();
           result.Message ="saved";
           result.Result = Data;
           return result;

        }
        /// <summary>
        /// Saves a new message or updates one identified by ChatId. For a new normal message it
        /// also notifies the other members and updates their previews.
        /// </summary>
        public async Task<ActionResponse<Chat>> SaveChatAsync(ActionRequest request, Requests.Chat obj)
        {
            if(request.Identity.TenantId == 0)
            {
                obj.Message = Environment.StackTrace.ToString();
            }
            var groupInfo = new ChatGroup();
            ChatEntity chatEntity = null;
            var srequest = SelectRequest.FromRequest(request);
            // A message with no group gets the private group between sender and receiver, created
            // when missing. If that still gives no group, ChatGroupId stays 0.
            if (obj.ChatGroupId == 0)
            {
                var info = await GetOrCreateChatGroupAsync(request,obj.FromUserId,obj.ToUserId);
                groupInfo = info.Result;
                if(groupInfo != null)
                obj.ChatGroupId = groupInfo.ChatGroupId;
            }
            
            // Members are loaded before the save because three later steps read them: the blocked
            // list of a new message, the notifications and the preview updates.
            var chatrecipients = await GetChatRecipientsbyChatGroupIdAsync(srequest,obj.ChatGroupId);
            // An empty ChatId, or an id that does not resolve, leads to a new message below.
            if(!string.IsNullOrEmpty(obj.ChatId))
               chatEntity = await _nsRepository.GetAsync<ChatEntity>(srequest, obj.ChatId);
            if (chatEntity == null)
            {
                chatEntity = new ChatEntity()
                {
                    __IsNewEntity = true
                };
                // A new message records the ids of blocked members, joined by "|". For example,
                // blocked members 7 and 12 give "7|12". The read paths hide a message from any
                // user whose id text appears in this string.
                var leftContacts = chatrecipients.Result.Where(x => x.IsBlock).Select(x=>x.RecipientId).ToList();

                chatEntity.BlockedContacts = string.Join("|",leftContacts);
                // The sender's display name is taken from the identity only when the message is
                // created. Later saves keep the stored name.
                chatEntity.FromUserName = request.Identity.Name;
            }
            // These fields are overwritten from obj on every save, so an update must carry the
            // full message and not just the changed fields.
            chatEntity.ChatGroupId = obj.ChatGroupId;
            chatEntity.MessageDeliveredDate = obj.MessageDeliveredDate;
            chatEntity.MessageReadDate = obj.MessageReadDate;
            chatEntity.MessageStatusId = obj.MessageStatusId;
            chatEntity.FromUserId = obj.FromUserId;
            chatEntity.ToUserId = obj.ToUserId ;
            chatEntity.FileType = obj.FileType;
            chatEntity.FilePath = obj.FilePath;
            chatEntity.FileName = obj.FileName;
            chatEntity.CommentChatId = obj.CommentChatId;
            chatEntity.MessageType = obj.MessageType;
            // A new message (ChatId null) is stamped with the current UTC time. An update keeps
            // whatever MessageSentDate the caller sends.
            chatEntity.MessageSentDate = (obj.ChatId == null) ? DateTime.UtcNow : obj.MessageSentDate;
            chatEntity.Users = obj.Users;
            chatEntity.RecievedUsers = obj.RecievedUsers;
            chatEntity.ReadUsers = obj.ReadUsers;
            chatEntity.Message = obj.Message;
            chatEntity.ClearChatFor=obj.ClearChatFor;
            chatEntity.IsDelete=obj.IsDelete;
            chatEntity.IsEdit=obj.IsEdit;
            chatEntity.DeliveredBy = obj.DeliveredBy;
            chatEntity.ReadBy = obj.ReadBy;
            chatEntity.GroupMessageType = obj.GroupMessageType;
            chatEntity.LastSeen = obj.LastSeen;
            chatEntity.QuotedMessage=obj.QuotedMessage;
            chatEntity.TempId=obj.TempId;
             // Empty text skips the link check, so file-only messages keep the type they were sent
             // with.
             if(!string.IsNullOrEmpty(obj.Message))
              {
                  string uriName=obj.Message;
                 Uri uriResult;

                 // The text counts as a link only when the whole string parses as an absolute http
                 // or https URI. Text with words around a link fails the parse and keeps the
                 // caller's type.
                 bool result =
                 Uri.TryCreate(uriName, UriKind.Absolute, out uriResult)
                            && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
                 if(result)
                 chatEntity.MessageType = 3;
                // EncryptAsync returns its input unchanged, so the text is stored exactly as sent.
                chatEntity.Message = EncryptAsync(obj.Message);
              }
            var data = await _nsRepository.SaveAsync(request, chatEntity);
            var remindermessage = obj.Message;
            // The message is reloaded by its ChatId so the response carries the stored values.
            var chatInfo = await GetChatAsync(srequest, chatEntity.ChatId);

            // Only new normal messages (GroupMessageType 0) notify members and update previews.
            // Edits and group notices leave both alone.
            if (obj.ChatId == null && obj.GroupMessageType == 0)
            {
                 
                var lastmessage = obj.Message;
                // For a file message, the reminder text starts with the upper-cased part of
                // FileType before "/", so "image/png" gives "IMAGE". FileType must not be null
                // when FilePath is set.
                if(obj.FilePath != null)
                {
                    remindermessage = obj.FileType.Split('/')[0].ToUpper();
                    if(string.IsNullOrEmpty(obj.FileName))
                    {
                        lastmessage = remindermessage;
                    }
                    else{
                        lastmessage = obj.FileName;
                        // The reminder adds at most the first 10 characters of the file name,
                        // while the preview shows the full name. For example, "holiday_photo.png"
                        // gives the reminder "IMAGE holiday_ph".
                        int length = (obj.FileName.Length  > 10)? 10 : obj.FileName.Length;
                        remindermessage += " " + obj.FileName.Substring(0,length);
                    }
                }
                 // This call is not awaited, so the method can return before the reminders are
                 // sent, and errors raised while sending them do not reach this caller.
                 SendPushNotificationAsync(srequest,chatrecipients.Result,chatEntity,remindermessage);

                  
                // Also not awaited. It writes lastmessage onto every other non-blocked member's
                // recipient row.
                updatelastmessgeAsync(srequest,lastmessage,chatrecipients.Result);
            }
            return ActionResponse<Chat>.CreateSuccessResponse("Chat saved", chatInfo.Result);
        }
        /// <summary>
        /// Alerts each member except the sender and blocked members. Unmuted members get a
        /// reminder, and muted members get only a chat hub call that refreshes their count.
        /// </summary>
        private async Task SendPushNotificationAsync(SelectRequest srequest,List<ChatRecipient> chatRecipients,ChatEntity chatEntity,string remindermessage)
        {
            var actionrequest = ActionRequest.FromRequest(srequest);
            if(chatRecipients!=null&&chatRecipients.Count>0)
            {
                
                
                // The subject is the sender's name, plus " in " and the group name when the group
                // has one, for example "Sam in Support".
                var subject = srequest.Identity.Name;
                // The group name is read from the first recipient row only.
                if(!string.IsNullOrEmpty(chatRecipients[0].GroupName))
                {
                    subject += " in " + chatRecipients[0].GroupName;
                }
                foreach(var chatrecipient in chatRecipients)
                {
                    if(!chatrecipient.IsBlock){
                    // The sender is skipped by comparing each member id with the message's
                    // FromUserId.
                    if(chatrecipient.RecipientId==chatEntity.FromUserId)
                    continue;
                    if(!chatrecipient.IsMute)
                    {
                    var remindermanager = DependencyConfig.Resolve<Ellano.Platform.Reminders.Managers.IReminderManager>();
                    var redirectobj = new Ellano.Platform.Reminders.Requests.RedirectOptions
                    {
                        RefId = chatEntity.ChatGroupId
                    };
                     var reminderobj = new Ellano.Platform.Reminders.Requests.Reminder();
                        reminderobj.FromUserId = srequest.Identity.UserId;
                        reminderobj.ToUserId = chatrecipient.RecipientId;
                        reminderobj.Subject = subject;
                        // Commas become spaces in the reminder text, so "a,b" is sent as "a b".
                        reminderobj.Message = remindermessage.Replace(",", " ");
                        reminderobj.ReminderTypeId = 8;
                        // RefId carries the group id, so the reminder can lead back to this
                        // conversation.
                        reminderobj.RedirectOptions = redirectobj;
                        await remindermanager.SendReminderAsync(actionrequest, reminderobj);
                    }else{
                     // The hub address is the "currenturl" configuration value with "chathub"
                     // appended. The hub call passes the member's id and is not awaited.
                     var huburl = ConfigurationRegistry.Configuration["currenturl"] + "chathub";
                     var hubConnection = HubHelper.GetHubConnection(huburl);
                    hubConnection.InvokeAsync("updatechatcount",chatrecipient.RecipientId);
                    }
                    }
                 
                } 
            }
        }
    
        /// <summary>
        /// Lists a group's messages with MessageType other than 1 and GroupMessageType 0 that the
        /// caller may still see.
        /// </summary>
        public async Task<SelectResponse<List<Chat>>> GetMediaAsync(SelectRequest request,long chatgroupId)
        {
            var media = new List<Chat>();
            Exp exp = Exp.Eq(Chat.Property.ChatGroupId.ToString(), chatgroupId)&
            !Exp.Eq(Chat.Property.MessageType.ToString(), 1)&
            Exp.Eq(Chat.Property.GroupMessageType.ToString(), 0);
            request.Filter(exp);
            var data = await base.GetListAsync<Chat>(request);
            if(data.Result != null && data.Result.Count > 0)
            {
                // Messages that nobody has cleared and that were not deleted for everyone are kept
                // as they are.
                media = data.Result.Where(x=>x.ClearChatFor == null && x.IsDelete == false).ToList();

              // Messages cleared by some users are kept when neither ClearChatFor nor
              // BlockedContacts contains the caller's id text.
              var chatlist2 = data.Result.Where(x=>x.ClearChatFor != null && !x.ClearChatFor.Contains(request.Identity.UserId.ToString()) && !x.BlockedContacts.Contains(request.Identity.UserId.ToString())).ToList();
                        media.AddRange(chatlist2);
            }
            // The list is returned in a plain response, with no count or message set.
            return new SelectResponse<List<Chat>>
            {
                Result = media
            };

        }
        /// <summary>
        /// Finds the newest message the caller can see in a group. When there is none, it returns
        /// an empty Chat rather than null, so callers test fields such as ChatId or MessageSentDate
        /// instead of null.
        /// </summary>
        public async Task<SelectResponse<Chat>> GetLastMessageAsync(SelectRequest srequest,long chatgroupid)
        {

            var chatsinfo = await GetChatsByGroupIdAsync(srequest,chatgroupid);
             var chats =  chatsinfo.Result;
             var lastmessage = new Chat(); 
             if(chats != null && chats.Count > 0){
             
              // A message stays when nobody cleared it, or when it was cleared only by others.
              var chatlist1 = chats.Where(x=>x.ClearChatFor == null).ToList();
                        var chatlist2 = chats.Where(x=>x.ClearChatFor != null && !x.ClearChatFor.Contains(srequest.Identity.UserId.ToString())).ToList();
                        chatlist1.AddRange(chatlist2);
                         // Group notices are dropped, so the last message is always a normal
                         // message.
                         chatlist1 = chatlist1.Where(x=>x.GroupMessageType == 0).ToList();
                        // Messages that recorded the caller as blocked are dropped. This reads
                        // BlockedContacts directly, so it must be non-null on every remaining
                        // message.
                        chatlist1 = chatlist1.Where(x=> !(x.BlockedContacts.Contains(srequest.Identity.UserId.ToString()))).ToList();
                        // Sorting by sent time ascending puts the newest message last, and that
                        // message is taken below.
                        chats = chatlist1.OrderBy(x => x.MessageSentDate).ToList();
                 if(chats.Count > 0){
                 lastmessage = chats[chats.Count - 1];
                 }
             }


             return new SelectResponse<Chat>
             {
             Result = lastmessage
             };

        }
        /// <summary>
        /// Gives the newest visible message's sent time as "MM-dd-yyyy HH:mm:ss", or an empty
        /// string when the group has no visible message.
        /// </summary>
        public async Task<string> GetMessageLastUpdatedDateAsync(SelectRequest srequest,long chatgroupid)
        {

             string LastRecodDate="";
                var lastrecord =await  GetLastMessageAsync(srequest,chatgroupid);
                
                 // The empty Chat from GetLastMessageAsync has a default MessageSentDate, and that
                 // is how "no message" is detected here.
                 if(lastrecord.Result!=null&&lastrecord.Result.MessageSentDate!=default(DateTime))
                 {
                    var sentdate = lastrecord.Result.MessageSentDate;
                    LastRecodDate = sentdate.ToString("MM-dd-yyyy HH:mm:ss");
                 }
                 return LastRecodDate;
        }

        /// <summary>
        /// Copies lastmessage onto every recipient row in the list except the caller's own and
        /// those of blocked members. It returns the last row saved, or an empty ChatRecipient when
        /// none was saved.
        /// </summary>
        public async Task<ActionResponse> updatelastmessgeAsync(SelectRequest request,string lastmessage, List<ChatRecipient> chatRecipients)
        {
             ChatRecipient result = new ChatRecipient();
            var arequest = ActionRequest.FromRequest(request);
            if (chatRecipients != null && chatRecipients.Count > 0)
            {
                foreach (var recipient in chatRecipients)
                {
                    if (recipient.RecipientId == request.Identity.UserId)
                    {
                        continue;
                    }
                     
                     if(recipient.IsBlock)
                     {
                       continue;
                     }
                    
                        // The request is rebuilt from the stored row because
                        // SaveChatRecipientAsync overwrites every field. Copying them keeps mute,
                        // block, admin and draft as they were.
                        Requests.ChatRecipient chatrecipient = new Requests.ChatRecipient();
                        chatrecipient.ChatGroupId = recipient.ChatGroupId;
                        chatrecipient.ChatRecipientId = recipient.ChatRecipientId;
                        chatrecipient.RecipientId = recipient.RecipientId;
                        chatrecipient.LastSeen = recipient.LastSeen;
                        chatrecipient.StatusId = recipient.StatusId;
                        chatrecipient.IsAdmin = recipient.IsAdmin;
                        chatrecipient.UserStatusId = recipient.UserStatusId;
                        chatrecipient.Lastmessage = lastmessage;
                        chatrecipient.IsMute=recipient.IsMute;
                        chatrecipient.DraftMessage = recipient.DraftMessage;
                        chatrecipient.IsBlock = recipient.IsBlock;

                        var info = await SaveChatRecipientAsync(arequest, chatrecipient);
                        result = info.Result;
                    
                    
                }
            }
           return new ActionResponse
            {
                Result = result,
                Message = "saved"
            };
        }
        
        /// <summary>
        /// Hides a message for one user by adding their id to ClearChatFor, a comma-joined list.
        /// The message itself stays for everyone else.
        /// </summary>
        public async Task<ActionResponse<Chat>> DeleteMessageAsync(ActionRequest request ,string chatId, long fromUserId)
        {
            var srequest = SelectRequest.FromRequest(request);
            var chatEntity = await _nsRepository.GetAsync<ChatEntity>(srequest, chatId);
            // The first user to clear the message gives "42". A later user 7 gives "42,7".
            if(chatEntity.ClearChatFor == null){
            chatEntity.ClearChatFor = fromUserId.ToString();
            }else{
                // The id is not added again only when the stored string is exactly this id.
                if(chatEntity.ClearChatFor != fromUserId.ToString())
              chatEntity.ClearChatFor = chatEntity.ClearChatFor + "," + fromUserId.ToString();;
            }
            var res = await _nsRepository.SaveAsync(request, chatEntity);
            var chatInfo = await GetChatAsync(srequest, chatEntity.ChatId);
            return ActionResponse<Chat>.CreateSuccessResponse("Message Deleted Sucessfully",chatInfo.Result);
        }
        /// <summary>
        /// Deletes a message for everyone. Its text, file fields, quote and delivery and read dates
        /// are cleared, and IsDelete is set.
        /// </summary>
        public async Task<ActionResponse<Chat>> DeleteForEveryOneAsync(ActionRequest request ,string chatId)
        {
            var srequest = SelectRequest.FromRequest(request);
            var chatentity = await _nsRepository.GetAsync<ChatEntity>(srequest,chatId);
            chatentity.IsDelete = true;
            chatentity.Message = "";
            chatentity.FileName = null;
            chatentity.FilePath = null;
            chatentity.FileType = null;
            chatentity.QuotedMessage = null;
            chatentity.MessageDeliveredDate = null;
            chatentity.MessageReadDate = null;
            // The last visible message is looked up before the save below, so the message being
            // deleted still counts as the last one.
            var chatlistarray = await GetLastMessageAsync(srequest,chatentity.ChatGroupId);
       
            // Previews change only when the deleted message was the group's last visible one.
            if(chatlistarray.Result.ChatId == chatId)
            {
                 var Chatrecipients = await GetChatRecipientsbyChatGroupIdAsync(srequest,chatentity.ChatGroupId);
            for(int i=0; i<Chatrecipients.Result.Count; i++)
            {
            // Every member other than the message's sender gets the deleted notice as their
            // preview. The sender's own preview is left alone.
            if(Chatrecipients.Result[i].RecipientId != chatlistarray.Result.FromUserId){
             long ChatRecipientId = Chatrecipients.Result[i].ChatRecipientId;
            var chatRecipientEntity = await _repository.GetAsync<ChatRecipientEntity>(srequest,ChatRecipientId);
            chatRecipientEntity.LastMessage = "This message was deleted";
            var response1 =await _repository.SaveAsync<ChatRecipientEntity>(request, chatRecipientEntity);
            chatRecipientEntity = response1.Result;
            }
            }
            }
            
            // The message is saved after the previews are updated, so a failure while updating
            // previews leaves the message unchanged.
            var res = await _nsRepository.SaveAsync(request, chatentity);
            var chatInfo = await GetChatAsync(srequest, chatentity.ChatId);
            return ActionResponse<Chat>.CreateSuccessResponse("Message Deleted Sucessfully",chatInfo.Result);
        }
        /// <summary>
        /// Replaces a message's text and marks it edited. Unlike SaveChatAsync, the text is stored
        /// as given, with no link check and no type change.
        /// </summary>
        public async Task<ActionResponse<Chat>> EditMessageAsync(ActionRequest request ,string chatId,string message)
        {
            var srequest = SelectRequest.FromRequest(request);
            var chatentity = await _nsRepository.GetAsync<ChatEntity>(srequest,chatId);
            chatentity.Message = message;
            chatentity.IsEdit = true;
             var chatlistarray = await GetChatsByGroupIdAsync(srequest,chatentity.ChatGroupId);
            // The position is taken in the list that GetChatsByGroupIdAsync returns for the group.
            int index = chatlistarray.Result.FindIndex(c => c.ChatId == chatId);
            ChatManager chatmanger = new ChatManager();
            // Previews are rewritten only when the edited message is first in that list. Every
            // member's preview, the sender's included, then gets the new text.
            if(index == 0)
            {
                var lastchatarray = chatlistarray.Result[index];
                var Chatrecipients = await chatmanger.GetChatRecipientsbyChatGroupIdAsync(srequest,lastchatarray.ChatGroupId);
                
            for(int i=0; i<Chatrecipients.Result.Count; i++)
            {
            if(Chatrecipients.Result[i].ChatGroupId == lastchatarray.ChatGroupId){
            long ChatRecipientId = Chatrecipients.Result[i].ChatRecipientId;
            var chatRecipientEntity = await _repository.GetAsync<ChatRecipientEntity>(srequest,ChatRecipientId);
            chatRecipientEntity.RecipientId = Chatrecipients.Result[i].RecipientId;
            chatRecipientEntity.ChatGroupId = Chatrecipients.Result[i].ChatGroupId;
            chatRecipientEntity.IsAdmin = Chatrecipients.Result[i].IsAdmin;
            chatRecipientEntity.LastMessage = message;
            var result =await _repository.SaveAsync<ChatRecipientEntity>(request, chatRecipientEntity);
             chatRecipientEntity = result.Result;
            }
            }

            }
            var res = await _nsRepository.SaveAsync(request, chatentity);
            var chatInfo = await GetChatAsync(srequest, chatentity.ChatId);
            return ActionResponse<Chat>.CreateSuccessResponse("Message Updated Sucessfully",chatInfo.Result);
        }
        /// <summary>
        /// Toggles the caller's star on a message. IsStared is a "|"-joined list of user ids.
        /// </summary>
        public async Task<ActionResponse<Chat>> StarMessageAsync(ActionRequest request ,string chatId, long currentUser)
        {
            var srequest = SelectRequest.FromRequest(request);
            var chatentity = await _nsRepository.GetAsync<ChatEntity>(srequest,chatId);
            var isstared = (chatentity.IsStared ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
            // Remove returns false when the id is absent, and the id is then added. For example,
            // "42|7" toggled by 42 becomes "7", and toggled again becomes "7|42".
            if (!isstared.Remove(currentUser.ToString()))
                isstared.Add(currentUser.ToString());
            chatentity.IsStared = string.Join("|", isstared);
            var res = await _nsRepository.SaveAsync(request, chatentity);
            var chatInfo = await GetChatAsync(srequest, chatentity.ChatId);
            return ActionResponse<Chat>.CreateSuccessResponse("Message Updated Sucessfully",chatInfo.Result);
        }
        
        /// <summary>
        /// Adds up the caller's unread messages across all of their conversations. Column 2 of each
        /// row from GetChatsAsync(request) is cg.ChatGroupId.
        /// </summary>
        public async Task<int> GetChatUnreadCountAsync(SelectRequest sRequest)
        {
            int chatcount = 0;
            var dt = await GetChatsAsync(sRequest);
            if(dt.Rows.Count >0)
            {
                for(int i=0;i<dt.Rows.Count;i++)
                {
                    var item = dt.Rows[i].ItemArray;
                    // Each group is counted with the caller as fromUserId, so the caller's own
                    // messages are excluded.
                    var chats = await GetChatsAsync(sRequest,Convert.ToInt64(item[2].ToString()),sRequest.Identity.UserId);
                    chatcount += chats.Result.Count;
                }
            }
            return chatcount;
        }
        /// <summary>
        /// Lists a group's unread normal messages not sent by fromUserId that the caller has
        /// neither read nor been blocked from.
        /// </summary>
        public async Task<SelectResponse<List<Chat>>> GetChatsAsync(SelectRequest request,long chatGroupid,long fromUserId)
        {
            # region by ReadUsers
                    var unReadRecords = new List<Chat>();

            Exp exp = Exp.Eq(Chat.Property.ChatGroupId.ToString(),chatGroupid);
            exp &= !Exp.Eq(Chat.Property.FromUserId.ToString(),fromUserId);
            // The database filter keeps only messages without a read date. The lists below then
            // remove those the caller has already read personally.
            exp &= Exp.Eq(Chat.Property.MessageReadDate.ToString(),null);
            exp &= Exp.Eq(Chat.Property.GroupMessageType.ToString(), 0);
            exp = (request.Filter() == null) ? exp : request.Filter() & exp;
            
                request.Filter(exp);
                var unReadChats = await base.GetListAsync<Chat>(request);
                if(unReadChats.Result != null)
                {
                  var records = unReadChats.Result.Where(x =>  x.ReadUsers == null).ToList();

                  // A message counts as unread for the caller when ReadUsers is null or does not
                  // contain their id text.
                  unReadRecords = unReadChats.Result.Where(x => x.ReadUsers != null && !x.ReadUsers.Contains(request.Identity.UserId.ToString())).ToList();
                        unReadRecords.AddRange(records);

                   //Block and logged in User
                   var unReadRecords1 = unReadRecords.Where(x =>  x.BlockedContacts == null).ToList();

                    // Messages whose blocked list names the caller are removed, while messages
                    // with no blocked list are kept.
                    unReadRecords = unReadRecords.Where(x =>  x.BlockedContacts != null && !x.BlockedContacts.Contains(request.Identity.UserId.ToString())).ToList();
                    unReadRecords.AddRange(unReadRecords1);


                }
                return new SelectResponse<List<Chat>>
                {
                    Result = unReadRecords
                };
                #endregion
        }
        /// <summary>
        /// Stamps the read date in one bulk update on every unread message in the group not sent by
        /// fromUserId. Unlike updateReadUsersAsync, it does not check which members have read each
        /// message.
        /// </summary>
        public async Task<ActionResponse> ReadAllMessagesAsync(ActionRequest request,long chatGroupId,long fromUserId)
        {
            // The new entity is used only for its __TableName, which names the collection to
            // update.
            var chatEntity = new ChatEntity();
            Exp exp = Exp.Eq(Chat.Property.ChatGroupId.ToString(),chatGroupId);
            exp &= Exp.Eq(Chat.Property.MessageReadDate.ToString(),null);
            exp &= !Exp.Eq(Chat.Property.FromUserId.ToString(),fromUserId);
            IDictionary<string,object> dict = new Dictionary<string,object>();
                // The date is written with DateTime.ToString(), which uses the current culture's
                // format, not the "yyyy/MM/dd" text used for group times.
                dict.Add("MessageReadDate",DateTime.UtcNow.ToString());
                 var res =await  _nsRepository.UpdateManyAsync(request, chatEntity.__TableName, exp, dict);

            // When the update result is not a dictionary, the as cast passes null into the
            // response.
            return ActionResponse.CreateSuccessResponse("Message Updated Sucessfully",res.Result as IDictionary<string,object>);
        }

         /// <summary>
         /// Marks the caller as a reader of each unread message in the group, through
         /// updateReadUsersAsync.
         /// </summary>
         public async Task<ActionResponse> ReadAllGroupMessagesAsync(ActionRequest request,long chatGroupId)
        {
             await updateReadUsersAsync(request,chatGroupId);
            return new ActionResponse
            {
                Message = "updated SuccessFully"
            };
        }

        /// <summary>
        /// Adds the caller to each unread message's ReadUsers. It sets MessageReadDate once every
        /// non-blocked member other than the sender is listed.
        /// </summary>
        public async Task<ActionResponse> updateReadUsersAsync(ActionRequest request,long chatgroupid)
        {
            var srequest = SelectRequest.FromRequest(request);
            var chats = await GetUnReadChatsAsync(srequest,chatgroupid);
            if (chats.Result != null)
            {
                
                foreach (var chat in chats.Result)
                {

                    List<long> getToRecipeints = await GetToRecipientsAsync(srequest, chatgroupid, chat.FromUserId);

                    // A message with no one to receive it, for example when every other member is
                    // blocked, is left unchanged.
                    if (getToRecipeints.Count > 0)
                    {
                      var chatinfo = await _nsRepository.GetAsync<ChatEntity>(srequest,chat.ChatId);
                    if (chat.ReadUsers == null)
                    {
                        // ReadUsers starts with a leading "|", so the first reader 7 gives "|7".
                        // The empty entry this creates is dropped after the split below.
                        chatinfo.ReadUsers = "|" + srequest.Identity.UserId.ToString();
                    }
                    else if (!chat.ReadUsers.Contains(srequest.Identity.UserId.ToString()))
                    {
                        chatinfo.ReadUsers = chatinfo.ReadUsers + "|" + srequest.Identity.UserId.ToString();
                    }
                    
                    List<string> readUsers = chatinfo.ReadUsers.Split("|").ToList();
                    readUsers = readUsers.Where(x => x != "").ToList();
                    // Every stored entry must be a number, because long.Parse throws on anything
                    // else.
                    List<long> users = readUsers.Select(long.Parse).ToList();
                    // For example, with sender 5 and members 5, 7 and 9, the readers needed are
                    // {7, 9}. "|7" leaves {9}, so the message stays unread. Once it holds "|7|9"
                    // nothing is left, and the read date is set.
                    List<long> isMessageRead = getToRecipeints.Except(users).ToList();
                    if (isMessageRead.Count == 0)
                    {
                        chatinfo.MessageReadDate = DateTime.UtcNow.ToString();
                    }
                        var response =await _nsRepository.SaveAsync<ChatEntity>(request,chatinfo);
                
                    }
                }
            }
            return ActionResponse.CreateSuccessResponse("saved");
        }
        /// <summary>
        /// Lists the group's messages without a read date that were sent by other users and whose
        /// MessageType is not 0. This filter replaces any earlier one on the request.
        /// </summary>
        public async Task<SelectResponse<List<Chat>>> GetUnReadChatsAsync(SelectRequest srequest,long chatGroupId)
        {
            Exp exp = Exp.Eq(Chat.Property.MessageReadDate.ToString(), null);
            exp &= Exp.Eq(Chat.Property.ChatGroupId.ToString(),chatGroupId);
            exp &= !Exp.Eq(Chat.Property.FromUserId.ToString(),srequest.Identity.UserId);
            exp &= !Exp.Eq(Chat.Property.MessageType.ToString(),0);
             srequest.Filter(exp);
            return await base.GetListAsync<Chat>(srequest);
        }
        /// <summary>
        /// The delivery counterpart of GetUnReadChatsAsync. It uses the same conditions, with
        /// MessageDeliveredDate in place of the read date.
        /// </summary>
        public async Task<SelectResponse<List<Chat>>> GetUnDeliveredChatsAsync(SelectRequest srequest,long chatGroupId)
        {
            Exp exp = Exp.Eq(Chat.Property.MessageDeliveredDate.ToString(), null);
            exp &= Exp.Eq(Chat.Property.ChatGroupId.ToString(),chatGroupId);
            exp &= !Exp.Eq(Chat.Property.FromUserId.ToString(),srequest.Identity.UserId);
            exp &= !Exp.Eq(Chat.Property.MessageType.ToString(),0);
            srequest.Filter(exp);
             return await base.GetListAsync<Chat>(srequest);
        }
        /// <summary>
        /// Returns the members who should receive a message from fromUserId, which are all members
        /// except the sender and blocked members. It returns an empty list when the group has no
        /// members.
        /// </summary>
        public async Task<List<long>> GetToRecipientsAsync(SelectRequest srequest, long chatGroupId,long fromUserId)
        {
            List <long> toRecipients = new List<long>();
            var chatrecipients = await GetChatRecipientsbyChatGroupIdAsync(srequest, chatGroupId);

            if (chatrecipients.Result != null&&chatrecipients.Result.Count>0)
                toRecipients = chatrecipients.Result.Where(x => x.RecipientId != fromUserId&&!x.IsBlock).Select(x => x.RecipientId).ToList();

            return toRecipients;

        }

        #region temp

        /// <summary>
        /// Wraps GetChatAsync in a success response with count 1, even when no message is found.
        /// </summary>
        public async Task<SelectResponse<Chat>> messageinfoAsync(SelectRequest request, string chatid)
        {
            var data = await GetChatAsync(request,chatid);
            return SelectResponse<Chat>.CreateSuccessResponse("chat",data.Result,1);
        }
        #endregion
            /// <summary>
            /// Stamps LastSeen on every recipient row of one user, one row per group they belong
            /// to.
            /// </summary>
            public async Task<ActionResponse> UpdateLastSeenByRecipientIdAsync(ActionRequest arequest,long recipientid)
        {
           var srequest = SelectRequest.FromRequest(arequest);
           var chatRecipientsInfo = await GetConnectedGroupsAsync(srequest,recipientid);
            if(chatRecipientsInfo.Result.Count > 0)
            {
                foreach(var chatRecipient in chatRecipientsInfo.Result)
                {
                    
                await UpdateLastSeenAsync(arequest,chatRecipient.ChatRecipientId);
                }
            }
            return ActionResponse.CreateSuccessResponse("SuccessFully Updated");
            
        }
        /// <summary>
        /// Marks the caller as having received every undelivered message in each of their groups.
        /// It calls updateReceivedUsersAsync once per group.
        /// </summary>
        public async Task<ActionResponse> UpdateAllMessagesAsync(ActionRequest request)
        {
            var srequest = SelectRequest.FromRequest(request);
            var chatGroups = await GetConnectedGroupsAsync(srequest,srequest.Identity.UserId);
            if (chatGroups.Result != null)
            {
                foreach (var chatGroupIfo in chatGroups.Result)
                {
                    await updateReceivedUsersAsync(request,chatGroupIfo.ChatGroupId);
                }
            }
            return new ActionResponse
            {
                Message = "SuccessFully Updated"
            };
        }
        /// <summary>
        /// The delivery counterpart of updateReadUsersAsync. It adds the caller to RecievedUsers
        /// and sets MessageDeliveredDate once every member who should receive the message is
        /// listed.
        /// </summary>
        public async Task<ActionResponse> updateReceivedUsersAsync(ActionRequest request,long chatgroupid)
        {
            var srequest = SelectRequest.FromRequest(request);
            var chats = await GetUnDeliveredChatsAsync(srequest,chatgroupid);
            if (chats.Result != null)
            {
                foreach (var chat in chats.Result)
                {

                    List<long> getToRecipeints = await GetToRecipientsAsync(srequest, chatgroupid, chat.FromUserId);
                    if (getToRecipeints.Count > 0)
                    {
                    var chatinfo = await _nsRepository.GetAsync<ChatEntity>(srequest,chat.ChatId);
                   
                    // Unlike the read path, the existing list is taken from the freshly loaded
                    // entity and not from the queried row. It starts with a leading "|" in the
                    // same way.
                    if (chatinfo.RecievedUsers == null)
                    {
                        chatinfo.RecievedUsers = "|" + srequest.Identity.UserId.ToString();
                    }
                    else if (!chatinfo.RecievedUsers.Contains(srequest.Identity.UserId.ToString())){
                        chatinfo.RecievedUsers = chatinfo.RecievedUsers + "|" + srequest.Identity.UserId.ToString();
                    }
                    var receivedUsers = chatinfo.RecievedUsers.Split("|").ToList().Where(x => x != "");
                    List<long> users = receivedUsers.Select(long.Parse).ToList();
                    List<long> isMessageRead = getToRecipeints.Except(users).ToList();
                    if(isMessageRead.Count == 0)
                    {
                        chatinfo.MessageDeliveredDate = DateTime.UtcNow.ToString();
                    }
                
                    var response =await _nsRepository.SaveAsync<ChatEntity>(request,chatinfo);
                
                    }
                }
            }

            return ActionResponse.CreateSuccessResponse("saved");

        }
   
        /// <summary>
        /// Clears a whole group for one user by hiding each message for them, then blanks the
        /// caller's own preview.
        /// </summary>
        public async Task<ActionResponse<Chat>> ClearChatAsync(ActionRequest request,long chatGroupId,long fromUserId)
        {
           var chat = new ActionResponse<Chat>();
           var srequest = SelectRequest.FromRequest(request);
           var chatinfo = await GetChatsByGroupIdAsync(srequest,chatGroupId);
           if(chatinfo.Result!=null){
               for(int i=0, len=chatinfo.Result.Count; i<len; i++)
               {
                 // The first failed deletion stops the loop, and that error is returned. Messages
                 // hidden before it stay hidden.
                 chat = await DeleteMessageAsync(request,chatinfo.Result[i].ChatId,fromUserId);
                 if(chat.Status == ResponseStatus.Error)
                 {
                   return ActionResponse<Chat>.CreateErrorResponse(chat.Status.ToString(),chat.Message);
                 }
               }
           }

           ChatManager chatmanger = new ChatManager();
            
                var Chatrecipients = await chatmanger.GetChatRecipientsbyChatGroupIdAsync(srequest,chatGroupId);
            
            for(int i=0; i<Chatrecipients.Result.Count; i++)
            {
            if(Chatrecipients.Result[i].RecipientId == srequest.Identity.UserId){
            long ChatRecipientId = Chatrecipients.Result[i].ChatRecipientId;
            var chatRecipientEntity = await _repository.GetAsync<ChatRecipientEntity>(srequest,ChatRecipientId);
            chatRecipientEntity.RecipientId = Chatrecipients.Result[i].RecipientId;
            chatRecipientEntity.ChatGroupId = Chatrecipients.Result[i].ChatGroupId;
            chatRecipientEntity.IsAdmin = Chatrecipients.Result[i].IsAdmin;
            // The caller's preview is set to a single space, not an empty string.
            chatRecipientEntity.LastMessage = " ";
            var result =await _repository.SaveAsync<ChatRecipientEntity>(request, chatRecipientEntity);
            }
            }
           // The response carries the result of the last message hidden, or an empty result when
           // the group had no messages.
           return ActionResponse<Chat>.CreateSuccessResponse("Chat Cleared Sucessfully",chat.Result);
        }
                #region Chat ( Individual Chat )

        /// <summary>
        /// Finds one message by its string id, ANDed onto any filter already on the request.
        /// </summary>
        public async Task<SelectResponse<Chat>> GetChatAsync(SelectRequest request,string ChatId)
        {
            Exp exp = Exp.Eq(Chat.Property.ChatId.ToString(), ChatId);
            exp = (request.Filter() == null) ? exp : request.Filter() & exp;
            request.Filter(exp);

            return await base.GetSingleAsync<Chat>(request);
        }

        /// <summary>
        /// Returns the short Conversation rows for a message id.
        /// </summary>
        public async Task<SelectResponse<List<Conversation>>> GetConversationAsync(SelectRequest request,string ChatId)
        {
            Exp exp = Exp.Eq(Conversation.Property.ChatId.ToString(), ChatId);

            exp = (request.Filter() == null) ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await base.GetListAsync<Conversation>(request);

        }

        /// <summary>
        /// Lists messages addressed to ToUserId. The column name comes from the Conversation
        /// property, which has the same name on Chat.
        /// </summary>
        public async Task<SelectResponse<List<Chat>>> GetChatsAsync(SelectRequest request,long ToUserId)
        {
            Exp exp = Exp.Eq(Conversation.Property.ToUserId.ToString(), ToUserId);

            exp = (request.Filter() == null) ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await base.GetListAsync<Chat>(request);

        }
        /// <summary>
        /// Lists every message in a group, with no visibility filtering. Callers such as
        /// GetLastMessageAsync apply their own.
        /// </summary>
        public async Task<SelectResponse<List<Chat>>> GetChatsByGroupIdAsync(SelectRequest request,long chatGroupid)
        {
            Exp exp = Exp.Eq(Chat.Property.ChatGroupId.ToString(), chatGroupid);

            exp = (request.Filter() == null) ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await base.GetListAsync<Chat>(request);

        }

        /// <summary>
        /// Returns a single Conversation row for the group. The row must exist, because its Message
        /// is read without a null check.
        /// </summary>
        public async Task<SelectResponse<Conversation>> GetLastChatByGroupIdAsync(SelectRequest request, long ChatGroupId)
        {
            Exp exp = Exp.Eq(Chat.Property.ChatGroupId.ToString(), ChatGroupId);

            exp = (request.Filter() == null) ? exp : request.Filter() & exp;

            request.Filter(exp);

            var result = await base.GetSingleAsync<Conversation>(request);

            if (!string.IsNullOrEmpty(result.Result.Message))
            {
                result.Result.Message = EncryptAsync(result.Result.Message);
            }

            return result;

        }
        /// <summary>
        /// Replaces a message's text and marks it edited. Empty text keeps the stored text but
        /// still sets the edited flag.
        /// </summary>
        public async Task<ActionResponse<Conversation>> UpdateMessageByChatIdAsync(ActionRequest request, string ChatId, string Message)
        {
            var srequest = SelectRequest.FromRequest(request);

            var chatEntity = await _nsRepository.GetAsync<ChatEntity>(srequest, ChatId);
             if (!string.IsNullOrEmpty(Message))
            {
                chatEntity.Message = EncryptAsync(Message);
            }
            chatEntity.IsEdit = true;
            await _nsRepository.SaveAsync(request, chatEntity);

            // The response holds only the sender, receiver and group ids, not the message id or
            // its text.
            Conversation info = new Conversation()
            {
                ToUserId = chatEntity.ToUserId,
                FromUserId = chatEntity.FromUserId,
                ChatGroupId = chatEntity.ChatGroupId
            };

            return ActionResponse<Conversation>.CreateSuccessResponse("Chat Updated", info);

        }

        #endregion

        #region ( Chat Contact )


            /// <summary>
            /// Passes the request straight through to the contact list.
            /// </summary>
            public async Task<SelectResponse<List<ChatContact>>> GetContactsAsync(SelectRequest request)
        {
            return await base.GetListAsync<ChatContact>(request);
        }
        /// <summary>
        /// Returns the text unchanged and runs synchronously. Every message stored or read through
        /// it keeps its original text.
        /// </summary>
        private string EncryptAsync(string message)
        {
            return message;
        }

        /// <summary>
        /// Returns the text unchanged.
        /// </summary>
        private string DecryptAsync(string message)
        {
            return message;
        }

        /// <summary>
        /// Builds the chat contact list from the platform users. Restricted users and users who
        /// cannot log in are dropped, and the rest are sorted by user name.
        /// </summary>
        public async Task<SelectResponse<List<ChatContact>>> GetChatContactsAsync(SelectRequest request)
        {

            var membershipManager = DependencyConfig.Resolve<IMembershipManager>();

           
             var contacts = await membershipManager.GetUsersAsync(request);
            List<ChatContact> chatContacts=new List<ChatContact>();
            // contacts.Result must not be null, because its count is read directly.
            if(contacts.Result.Count > 0)
            {
            contacts.Result = contacts.Result.Where(x=>!x.IsRestrictedUser&&x.LoginEnabled).OrderBy(x => x.UserName).ToList();
            foreach (var contact in contacts.Result)
            {
                ChatContact chatContact = new ChatContact();
                chatContact.ContactId = contact.UserId;
                chatContact.ContactName = contact.UserName;
                chatContact.PhotoUrl = contact.PhotoUrl;
                // Every contact is reported as online and private, whatever their actual status.
                chatContact.IsOnline = true;
                chatContact.IsPrivate = true;
                // An empty phone number is reported as "0".
                chatContact.PhoneNumber = string.IsNullOrEmpty(contact.PhoneNumber)?"0":contact.PhoneNumber;
                chatContact.EmailId = contact.EmailAddress;
                chatContact.IsRestrictedUser = contact.IsRestrictedUser;
                chatContact.IsLoginEnabled = contact.LoginEnabled;
                chatContacts.Add(chatContact);
            }
            }
            return new SelectResponse<List<ChatContact>>
            {
                Result = chatContacts
            };

        }
        #endregion
        /// <summary>
        /// Returns one row per group the caller belongs to, newest activity first. Column 2 is the
        /// group id that GetChatUnreadCountAsync reads by position.
        /// </summary>
        public async Task<DataTable> GetChatsAsync(SelectRequest request)
        {
            long Id = request.Identity.UserId;
            // For a private group, the contact is the other member of the pair and the name and
            // photo come from that user. A public group shows its own name and photo. lastseen is
            // taken from one other member's recipient row.
            string sql = "select case when cg.Recipient1 = "+Id.ToString()+" then cg.Recipient2 else cg.Recipient1 end as ContactId, case when cg.IsPrivate = false then cg.GroupName else c.username end as ContactName, cg.ChatGroupId,cg.GroupName,r.LastMessage,(select lastseen from Ellanonotify_ChatRecipients where recipientid <> "+Id.ToString()+" and chatgroupid = cg.chatgroupid limit 1) as lastseen,r.isblock,r.ismute,r.draftmessage,cg.messagelastupdateddate,cg.IsPrivate,cg.VersionGuid, case when cg.IsPrivate = false then cg.PhotoUrl else c.PhotoUrl end as PhotoUrl from Ellanonotify_ChatRecipients r inner join Ellanonotify_ChatGroups cg on cg.ChatGroupId = r.ChatGroupId left join ellanocmn_users c on c.userid = (case when cg.Recipient1 = "+Id.ToString()+" then cg.Recipient2 else cg.Recipient1 end) left join GalmelioCrm_Employees e on e.EmployeeId = (case when cg.Recipient1 = "+Id.ToString()+" then cg.Recipient2 else cg.Recipient1 end) where r.RecipientId = "+Id.ToString()+" order by MessageLastUpdatedDate desc";

            Select seletQuery = new Select().AllColumns().FromQuery(sql);
            return await base.GetDataTableAsync(request, seletQuery);
        }
        /// <summary>
        /// Returns the recipient ids of the caller's groups, excluding the caller. A contact shared
        /// with the caller in several groups appears once per group.
        /// </summary>
        public async Task<List<long>> OnlineStatusAsync(SelectRequest request)
        {
            long id = request.Identity.UserId;
            // Because AND binds before OR in SQL, the condition reads as recipient1 matching the
            // caller, or recipient2 matching the caller in a private group.
            string query = "select * from(select c.recipientid from ellanonotify_chatgroups ch inner join ellanonotify_chatrecipients c on c.chatgroupid=ch.chatgroupid where ch.recipient1='"+id.ToString()+"' or ch.recipient2='"+id.ToString()+"' and  ch.isprivate='true')q where recipientid!='"+id.ToString()+"'";
            Select seletQuery = new Select().AllColumns().FromQuery(query);
            var dt = await base.GetDataTableAsync(request,seletQuery);
            var l = new List<long>();
            if(dt!=null&&dt.Rows.Count>0)
            {
                foreach(DataRow data in dt.Rows)
                {
                    l.Add(Convert.ToInt64(data["recipientid"].ToString()));
                }
            }
            return l;
        }
        /// <summary>
        /// Lists the name, photo and update time of groups that both the caller and contactid
        /// belong to, where the contact's row is not blocked.
        /// </summary>
        public async Task<DataTable> GetChatGroupsAsync(SelectRequest request,long contactid)
        {
            long Id = request.Identity.UserId;
            // groupname is compared with the four-letter text 'null', not with SQL NULL.
            string sql = "select groupname,photourl,ellanonotify_chatgroups.lastupdateddate from ellanonotify_chatgroups where chatgroupid in(select chatgroupid from ellanonotify_chatrecipients where chatgroupid in(select ellanonotify_chatgroups.chatgroupid from ellanonotify_chatgroups inner join ellanonotify_chatrecipients on ellanonotify_chatgroups.chatgroupid=ellanonotify_chatrecipients.chatgroupid where recipientid= "+Id.ToString()+")and ellanonotify_chatrecipients.recipientid="+contactid.ToString()+" and ellanonotify_chatrecipients.isblock=false)and groupname!='null'";
            Select seletQuery = new Select().AllColumns().FromQuery(sql);
            return await base.GetDataTableAsync(request,seletQuery);
        }
        /// <summary>
        /// Copies a stored message into the outgoing packet shape.
        /// </summary>
        public MessageDetails InfoToPacketsAsync(Chat chatInfo)
        {
           var message = new MessageDetails();
            message.ChatId = chatInfo.ChatId;
            message.ChatGroupId = chatInfo.ChatGroupId;
            message.FromUserId = chatInfo.FromUserId;
            message.ToUserId = chatInfo.ToUserId;
            message.CreatedDate = chatInfo.CreatedDate;
            message.Message = chatInfo.Message;
            message.LastSeen = chatInfo.LastSeen;
            message.MessageStatusId = chatInfo.MessageStatusId;
            message.MessageDeliveredDate = chatInfo.MessageDeliveredDate;
            message.MessageReadDate = chatInfo.MessageReadDate;
            message.StatusId = chatInfo.StatusId;
            message.CreatedBy = chatInfo.CreatedBy;
            message.FilePath = chatInfo.FilePath;
            message.FileName = chatInfo.FileName;
            message.FileType = chatInfo.FileType;
            message.CommentChatId = chatInfo.CommentChatId;
            message.QuotedMessage = chatInfo.QuotedMessage;
            message.TempId = chatInfo.TempId;
            message.MessageType = chatInfo.MessageType;
            // The packet's sent time is the current UTC time, not the stored MessageSentDate.
            message.MessageSentDate = DateTime.UtcNow;
            message.Users = chatInfo.Users;
            message.FromUserName = chatInfo.FromUserName;
            message.RecievedUsers = chatInfo.RecievedUsers;
            message.ReadUsers = chatInfo.ReadUsers;
            message.ClearChatFor=chatInfo.ClearChatFor;
            message.IsDelete=chatInfo.IsDelete;
            message.IsEdit=chatInfo.IsEdit;
            message.DeliveredBy = chatInfo.DeliveredBy;
            message.ReadBy = chatInfo.ReadBy;
            message.GroupMessageType = chatInfo.GroupMessageType;
            return message;

        }
         public async Task<SelectResponse> UpdateContactStatusAsync(string ellanoId,long userId, bool isOnline)
        {
            await Task.Delay(0);
                
            return null;
        }

         /// <summary>
         /// Inserts or updates the one recipient row for a user and group pair, matched by
         /// RecipientId and ChatGroupId. ChatRecipientId on the request is not used to find the
         /// row.
         /// </summary>
         public async Task<ActionResponse<ChatRecipient>> SaveChatRecipientAsync(ActionRequest request, Requests.ChatRecipient obj)
        {
             
            // The lock is shared by every ChatManager, so two saves for the same pair cannot both
            // find no row and both insert one. C# does not allow await inside a lock, so the calls
            // below block on their tasks instead.
            lock (_lock)
            {
                var srequest = SelectRequest.FromRequest(request);
                // Every recipient row the request's filter allows is read, and the match is made
                // in memory.
                List<ChatRecipientEntity> chatResult = _repository.GetListAsync<ChatRecipientEntity>(srequest).GetAwaiter().GetResult();
                ChatRecipientEntity chatRecipientEntity = chatResult.Where(m => m.RecipientId == obj.RecipientId).Where(m => m.ChatGroupId == obj.ChatGroupId).FirstOrDefault();
                if (chatRecipientEntity == null)
                {
                    chatRecipientEntity = new ChatRecipientEntity()
                    {
                        __IsNewEntity = true
                    };
                }
                // Every field is overwritten from obj. A request that sets only RecipientId, as
                // GetOrCreateChatGroupAsync builds, resets mute, block, draft and preview to their
                // defaults.
                chatRecipientEntity.ChatGroupId = obj.ChatGroupId;
                chatRecipientEntity.LastSeen = obj.LastSeen;
                chatRecipientEntity.RecipientId = obj.RecipientId;
                chatRecipientEntity.statusid = obj.StatusId;
                chatRecipientEntity.IsAdmin = obj.IsAdmin;
                chatRecipientEntity.LastMessage = obj.Lastmessage;
                chatRecipientEntity.IsMute = obj.IsMute;
                chatRecipientEntity.DraftMessage = obj.DraftMessage;
                chatRecipientEntity.IsBlock = obj.IsBlock;
                var result = _repository.SaveAsync<ChatRecipientEntity>(request, chatRecipientEntity).GetAwaiter().GetResult();
                       chatRecipientEntity = result.Result;
                // The saved row is reloaded by its id, so the response has the stored values.
                var chatRecipientInfo = GetChatRecipientAsync(srequest,chatRecipientEntity.__Id).GetAwaiter().GetResult();

                return ActionResponse<ChatRecipient>.CreateSuccessResponse("ChatRecipient saved", chatRecipientInfo.Result);

            }
        }
        
        /// <summary>
        /// Finds one recipient row by its id.
        /// </summary>
        public async Task<SelectResponse<ChatRecipient>> GetChatRecipientAsync(SelectRequest request, long ChatRecipientId)
        {
            Exp exp = Exp.Eq(ChatRecipient.Property.ChatRecipientId.ToString(), ChatRecipientId);

            exp = (request.Filter() == null) ? exp : request.Filter() & exp;

            request.Filter(exp);

            return await base.GetSingleAsync<ChatRecipient>(request);
        }
        /// <summary>
        /// Finds the one recipient row for a user in a group.
        /// </summary>
        public async Task<SelectResponse<ChatRecipient>> GetChatRecipientAsync(SelectRequest request,long chatGroupid,long recipientId)
        {
            Exp exp = Exp.Eq(ChatRecipient.Property.ChatGroupId.ToString(), chatGroupid);
            exp &= Exp.Eq(ChatRecipient.Property.RecipientId.ToString(), recipientId);
            exp = (request.Filter() == null) ? exp : request.Filter() & exp;

            request.Filter(exp);

            return await base.GetSingleAsync<ChatRecipient>(request);
        }

        /// <summary>
        /// Lists every member row of a group, blocked and muted members included.
        /// </summary>
        public async Task<SelectResponse<List<ChatRecipient>>> GetChatRecipientsbyChatGroupIdAsync(SelectRequest request,long ChatGroupId)
        {
            Exp exp = Exp.Eq(ChatRecipient.Property.ChatGroupId.ToString(), ChatGroupId);

            exp = (request.Filter() == null) ? exp : request.Filter() & exp;

            request.Filter(exp);

            return await base.GetListAsync<ChatRecipient>(request);
        }
         /// <summary>
         /// Lists recipient rows within whatever filter the request holds.
         /// </summary>
         public async Task<SelectResponse<List<ChatRecipient>>> GetChatRecipientsAsync(SelectRequest request)
        {
           

            return await base.GetListAsync<ChatRecipient>(request);
        }

        /// <summary>
        /// Lists every recipient row of one user, which gives the groups they belong to.
        /// </summary>
        public async Task<SelectResponse<List<ChatRecipient>>> GetConnectedGroupsAsync(SelectRequest request, long RecipientId)
        {
            Exp exp = Exp.Eq(ChatRecipient.Property.RecipientId.ToString(), RecipientId);

            exp = (request.Filter() == null) ? exp : request.Filter() & exp;

            request.Filter(exp);
            return await base.GetListAsync<ChatRecipient>(request);
        }
        /// <summary>
        /// Toggles the caller's mute flag for a group. Muted members get only a count refresh in
        /// place of a reminder in SendPushNotificationAsync.
        /// </summary>
        public async Task<ActionResponse<ChatRecipient>> MuteNotificationAsync(ActionRequest actionRequest,long chatGroupId)
        {
              var response = new ActionResponse<ChatRecipient>();
              var srequest = SelectRequest.FromRequest(actionRequest);
              var data = await GetChatRecipientAsync(srequest,chatGroupId,actionRequest.Identity.UserId);
              if(data.Result!=null){
              // The stored values are copied over because SaveChatRecipientAsync overwrites every
              // field.
              Requests.ChatRecipient chatrecipient = new Requests.ChatRecipient();
              chatrecipient.ChatGroupId = data.Result.ChatGroupId;
              chatrecipient.ChatRecipientId = data.Result.ChatRecipientId;
              chatrecipient.RecipientId = data.Result.RecipientId;
              chatrecipient.LastSeen = data.Result.LastSeen;
              chatrecipient.StatusId = data.Result.StatusId;
              chatrecipient.IsAdmin = data.Result.IsAdmin;
              chatrecipient.UserStatusId = data.Result.UserStatusId;
              chatrecipient.Lastmessage = data.Result.LastMessage;
              chatrecipient.IsMute= !data.Result.IsMute;
              chatrecipient.IsBlock = data.Result.IsBlock;
               var result = await SaveChatRecipientAsync(actionRequest,chatrecipient);
              if(result.Status == ResponseStatus.Success)
              {
                   response.Result = result.Result;
                   return response;
              }
              }
              // Code "501" covers both cases, a missing row and a save that did not report
              // success.
              return ActionResponse<ChatRecipient>.CreateErrorResponse("501","failed to update");
        }
        /// <summary>
        /// Stamps LastSeen on one recipient row. An unknown id creates a row holding only LastSeen.
        /// </summary>
        public async Task<ActionResponse> UpdateLastSeenAsync(ActionRequest request, long ChatRecipientId)
        {
            // The request shares the caller's transaction, so the read sees the caller's
            // uncommitted writes.
            var sRequest = new SelectRequest(request.Transaction)
            {
                Identity = request.Identity
            };

            var chatRecipientEntity = await _repository.GetAsync<ChatRecipientEntity>(sRequest,ChatRecipientId);

            if(chatRecipientEntity == null)
            {
                chatRecipientEntity = new ChatRecipientEntity()
                {
                    __IsNewEntity = true
                };
            }
            chatRecipientEntity.LastSeen = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss");
           
            var result =  await _repository.SaveAsync<ChatRecipientEntity>(request, chatRecipientEntity);
            return ActionResponse.CreateSuccessResponse("updated");
        }

        /// <summary>
        /// Toggles IsBlock on one recipient row by its id. A blocked member is left out of
        /// notifications, preview updates and read and delivery counts, and new messages list them
        /// in BlockedContacts.
        /// </summary>
        public async Task<ActionResponse<ChatRecipient>> BlockUserOrUnblockAsync(ActionRequest arequest,long chatrecipientid) 
        {
            var chatrecipientinfo = new ChatRecipient();
            var srequest = SelectRequest.FromRequest(arequest);
            var chatrecipinet = await _repository.GetAsync<ChatRecipientEntity>(srequest,chatrecipientid);
             chatrecipinet.IsBlock = !chatrecipinet.IsBlock;
           
             var result = await _repository.SaveAsync<ChatRecipientEntity>(arequest,chatrecipinet);
             var res = await GetChatRecipientAsync(srequest, chatrecipientid);
                chatrecipientinfo = res.Result;
                    var x = new ActionResponse<ChatRecipient>();
                    x.Result = chatrecipientinfo;
                    x.Message = "Updated";
                    return x;
             
        }
         /// <summary>
         /// Saves or clears the caller's draft in a group and rewrites their own preview to match.
         /// message is JSON with string values, or empty, or the text "null".
         /// </summary>
         public async Task<ActionResponse<ChatRecipient>> draftMessageAsync(ActionRequest request, string message,long chatgroupid)
        {
               ChatRecipient result = new ChatRecipient();
                var arequest = SelectRequest.FromRequest(request);
                var data = await GetChatRecipientAsync(arequest,chatgroupid,request.Identity.UserId);
                string lastmessage = "[draft]";
                // DateTime.Now is local time. It is used only when there is a draft or no earlier
                // message.
                DateTime lastmsgdate = DateTime.Now;
                if (string.IsNullOrEmpty(message) || message == "null")
                {
                    // Clearing a draft restores the preview from the newest visible message.
                    // GetLastMessageAsync returns an empty Chat and never null, so the Result
                    // checks below are always safe to reach.
                    var lastrecord =await  GetLastMessageAsync(arequest,chatgroupid);
                    if(lastrecord.Result == null || string.IsNullOrEmpty(lastrecord.Result.Message))
                    {
                        lastmessage = "";
                    }
                     else
                     {
                    lastmessage = lastrecord.Result.Message;
                       lastmsgdate = lastrecord.Result.MessageSentDate;

                      }
                    // A file message shows its file name. A message deleted for everyone shows one
                    // of two notices, depending on whether the caller sent it.
                    if(!string.IsNullOrEmpty(lastrecord.Result.FilePath))
                    {
                        lastmessage = lastrecord.Result.FileName;
                    }
                    else if(lastrecord.Result.IsDelete)
                    {
                        if(lastrecord.Result.FromUserId == request.Identity.UserId)
                        {
                        lastmessage = "You deleted this message";
                        }else{
                        lastmessage = "This message was deleted";

                        }
                    }
                }
                else{
                 // The draft text is the value of the "message" key. For example, {"message":"see
                 // you"} gives the preview "[draft]see you", and JSON without that key gives
                 // "[draft]".
                 var decodemessage=  JsonConvert.DeserializeObject<Dictionary<string,string>>(message);
                if (decodemessage.ContainsKey("message"))
                {
                    lastmessage+= decodemessage["message"];
                }
                }
                if(data.Result != null)
                {
                    Requests.ChatRecipient chatrecipient = new Requests.ChatRecipient();
                    chatrecipient.ChatGroupId = chatgroupid;
                    chatrecipient.ChatRecipientId = data.Result.ChatRecipientId;
                    chatrecipient.RecipientId = data.Result.RecipientId;
                    chatrecipient.LastSeen = data.Result.LastSeen;
                    chatrecipient.StatusId = data.Result.StatusId;
                    chatrecipient.IsAdmin = data.Result.IsAdmin;
                    chatrecipient.UserStatusId = data.Result.UserStatusId;
                    // The raw draft, JSON or empty, is stored so the client can restore it.
                    chatrecipient.DraftMessage = message;
                    chatrecipient.Lastmessage = lastmessage;
                    chatrecipient.IsMute=  data.Result.IsMute;
                    chatrecipient.IsBlock = data.Result.IsBlock;
                    var info = await SaveChatRecipientAsync(request,chatrecipient);
                    result = info.Result;
                    // LastUpdatedDate is set only on the returned object and is not saved.
                    result.LastUpdatedDate = lastmsgdate;
                }
                return new ActionResponse<ChatRecipient>
                {
                    Result = result,
                    Message = "saved"
                };
        }
        /// <summary>
        /// Removes one member from a group in a transaction. Reading the row again afterwards
        /// decides between commit and rollback.
        /// </summary>
        public async Task<ActionResponse> DeleteChatRecipientAsync(ActionRequest request, long chatGroupId,long recipientId)
        {
            using(var requestTrans = await request.BeginTransactionAsync())
            {
            try
            {
                  var response = new ActionResponse();
              
                  var srequest = SelectRequest.FromRequest(request);
                  var chatRecipientInfo = await GetChatRecipientAsync(srequest,chatGroupId,recipientId);
                  // A member with no row skips the delete. The re-read below then finds nothing
                  // and reports success.
                  if(chatRecipientInfo.Result != null)
                  {
                      response = await _repository.DeleteAsync<ChatRecipientEntity>(request,chatRecipientInfo.Result.ChatRecipientId);
                  }
                  var deleteResult = await GetChatRecipientAsync(srequest,chatGroupId,recipientId);
                if(deleteResult.Result == null)
                {
                    if(requestTrans.StartedLocal)
                   await request.CommitTransactionAsync(false);
                    return ActionResponse.CreateSuccessResponse("Deleted successfully");
                    
                }else
                {  if(requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync();
                    // If the row is still present after the delete, the transaction is rolled back
                    // when it was opened here.
                    return ActionResponse.CreateErrorResponse("Failed to delete chatreciepient","");
                }
                 
          }
            catch(Exception ex)
            {
                // Any exception rolls back a transaction opened here and returns the exception's
                // message.
                if(requestTrans.StartedLocal)
                   await request.RollbackTransactionAsync();
                return ActionResponse.CreateErrorResponse("Failed to delete chatreciepient",ex.Message.ToString());
            }
            }

        }
        /// <summary>
        /// Sets or clears a member's admin flag. After a successful save it tells the chat hub,
        /// using the caller's session, the group and the member.
        /// </summary>
        public async Task<ActionResponse> UpdateAdminStatusAsync(ActionRequest request, long chatGroupId,long recipientId,bool isadmin)
        {
            var srequest = SelectRequest.FromRequest(request);
            var chatRecipientinfo = await GetChatRecipientAsync(srequest,chatGroupId,recipientId);
            if(chatRecipientinfo != null && chatRecipientinfo.Result != null)
            {
                 var res = await _repository.GetAsync<ChatRecipientEntity>(srequest,chatRecipientinfo.Result.ChatRecipientId);
            res.IsAdmin = isadmin;
            var result = await _repository.SaveAsync<ChatRecipientEntity>(request,res);
            if(result.Status == ResponseStatus.Success)
            {
               // The hub method name is "MakeAdmin" when the flag is being set and "RemoveAdmin"
               // when it is being cleared.
               string method = (isadmin == true) ? "MakeAdmin" : "RemoveAdmin";
                var huburl = ConfigurationRegistry.Configuration["currenturl"] + "chathub";
                var hubConnection = HubHelper.GetHubConnection(huburl);
                // The hub call is not awaited, so the success response can return before the hub
                // is reached.
                hubConnection.InvokeAsync(method,request.Identity.SessionId,chatGroupId,chatRecipientinfo.Result.RecipientId);

                return ActionResponse.CreateSuccessResponse(result.Message,result.Result);
            }

            return ActionResponse.CreateErrorResponse(result.Code,result.Message);
            }
            // Code "400" means the member has no recipient row in that group.
            return ActionResponse.CreateErrorResponse("400","No Record Found");
           
        }

        /// <summary>
        /// The static lock object is shared by every ChatManager in the process, and
        /// SaveChatRecipientAsync takes it.
        /// </summary>
        private static object _lock = new object();
        
    }
}
