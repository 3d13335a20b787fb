/*
 * Drives the chat REST endpoints and the chat SignalR hub end to end as two logged-in users: the
 * fixture's admin and a second user who is registered on first use. LoginAsync posts the
 * credentials, installs the returned session id as a bearer token and digs the user id out of the
 * login response. GetAsync and PostAsync prefix the Chats route and unwrap JSON, and
 * SaveGroupAsync and SendAsync build a two-member group and a message on top of them. Each test
 * puts a GUID in its names and texts, so rows left by other tests never match its lookups. The hub
 * tests connect through Hub(), which carries SignalR over long polling into the in-memory test
 * server.
 */
using Ellano.Configurations;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// ChatsController (apis/telronex/Chats) and ChatHub (/chathub) between the admin and a
    /// second user registered into the tenant, each with a session of their own.
    /// </summary>
    [Collection("Program")]
    public class ChatTests
    {
        /// <summary>
        /// Route prefix shared by every REST call here; GetAsync, PostAsync and the helpers append
        /// an action path such as "savechat" to it.
        /// </summary>
        private const string Chats = "apis/telronex/Chats/";
        private readonly ProgramFixture _program;

        public ChatTests(ProgramFixture program) => _program = program;

        private const string Password = "Ellano@Chat1";
        /// <summary>
        /// Static, so the registration task is shared by every instance of this class and the
        /// second user is registered once per test run. A failed registration stays cached, so
        /// every later await rethrows the same error.
        /// </summary>
        private static Task<string> _other;

        private Task<(HttpClient Client, long UserId, string SessionId)> AdminAsync() => LoginAsync(ProgramFixture.AdminUserName, ProgramFixture.AdminPassword);

        /// <summary>The second user (registered once), logged in.</summary>
        private async Task<(HttpClient Client, long UserId, string SessionId)> OtherAsync() =>
            await LoginAsync(await (_other ??= _program.RegisterUserAsync(Password)), Password);

        /// <summary>
        /// Each call builds a fresh anonymous client, so the admin and the other user each hold
        /// their own client and session.
        /// </summary>
        private async Task<(HttpClient Client, long UserId, string SessionId)> LoginAsync(string userName, string password)
        {
            var client = _program.Anonymous();
            var response = await client.PostAsJsonAsync("Account/ValidateAndLogin", new { UserName = userName, Password = password });
            // The login response's "currentSession" object holds both the session id used as the
            // bearer token and, somewhere inside it, the user id.
            var session = (await Json(response)).GetProperty("currentSession");
            var sessionId = session.GetProperty("sessionId").GetString();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", sessionId);
            _program.Restore();
            // Value throws if UserId found no numeric "userId" anywhere in the session object.
            return (client, UserId(session).Value, sessionId);
        }

        /// <summary>
        /// Searches depth-first: it returns the object's own numeric "userId" if there is one, and
        /// otherwise the first non-null result among its property values. Arrays and scalars yield
        /// null and are not searched. For example, {"user":{"userId":5}} gives 5, while
        /// {"userId":"5"} gives null.
        /// </summary>
        private static long? UserId(JsonElement e) => e.ValueKind != JsonValueKind.Object ? null
            : e.TryGetProperty("userId", out var id) && id.ValueKind == JsonValueKind.Number ? id.GetInt64()
            : e.EnumerateObject().Select(p => UserId(p.Value)).FirstOrDefault(v => v != null);

        /// <summary>
        /// GetStringAsync throws on a non-success status, so a failing GET fails the test before
        /// the "result" property is read.
        /// </summary>
        private static async Task<JsonElement> GetAsync(HttpClient client, string path) =>
            JsonDocument.Parse(await client.GetStringAsync(Chats + path)).RootElement.GetProperty("result");

        private static async Task<JsonElement> PostAsync(HttpClient client, string path, object body)
        {
            var response = await client.PostAsJsonAsync(Chats + path, body);
            return await Json(response);
        }

        /// <summary>
        /// Both users are listed as recipients, so the group always has exactly these two members.
        /// The new id is read from result.result.chatGroupId of the unwrapped response.
        /// </summary>
        private static async Task<long> SaveGroupAsync(HttpClient client, string name, long userId, long otherId)
        {
            var group = await PostAsync(client, "savechatgroup", new { GroupName = name, IsPrivate = false, Users = new[] { new { RecipientId = userId }, new { RecipientId = otherId } } });
            return group.GetProperty("result").GetProperty("chatGroupId").GetInt64();
        }

        /// <summary>Sends a message to the group; returns its id (read back from the group's list).</summary>
        private static async Task<string> SendAsync(HttpClient client, long groupId, long userId, string text)
        {
            // The send response is not used; the id is recovered from the group's message list
            // instead.
            await PostAsync(client, "savechat", new { ChatGroupId = groupId, FromUserId = userId, Message = text });
            var messages = await GetAsync(client, $"chatlist/chatgroupid/{groupId}");
            // Single requires exactly one message with this text, which the GUID in every caller's
            // text makes unique; the chat id is read as a string.
            return messages.EnumerateArray().Single(m => m.GetProperty("message").GetString() == text).GetProperty("chatId").GetString();
        }

        [Fact]
        public async Task AMessageToAnotherUserMakesTheirPrivateGroupAndTheyListIt()
        {
            var (client, admin, _) = await AdminAsync();
            var (otherClient, other, _) = await OtherAsync();

            var text = "hello private " + Guid.NewGuid();
            // No ChatGroupId is given, only ToUserId, so the server has to find or create the
            // private group between the two users.
            await PostAsync(client, "savechat", new { FromUserId = admin, ToUserId = other, Message = text });

            // The other user looks the group up from their own side, with the user ids reversed
            // and the group name given as "none".
            var group = await GetAsync(otherClient, $"getchatgroup/fromuserid/{other}/touserid/{admin}/isprivate/true/groupname/none");
            var groupId = group.GetProperty("chatGroupId").GetInt64();
            var messages = await GetAsync(otherClient, $"chatlist/chatgroupid/{groupId}");
            var recipients = await GetAsync(otherClient, $"getchatrecipients/chatgroupid/{groupId}");

            Assert.Contains(messages.EnumerateArray(), m => m.GetProperty("message").GetString() == text);
            // The expected array lists the admin first and the actual ids are sorted ascending, so
            // this relies on the admin's id being the smaller one.
            Assert.Equal(new[] { admin, other }, recipients.EnumerateArray().Select(r => r.GetProperty("recipientId").GetInt64()).OrderBy(x => x));
            // The message is the other user's last message once its group is made; that is written after the reply.
            string last = null;
            // Polls up to 50 times with 100 ms between reads, about five seconds in all, until the
            // other user's recipient row shows the text as lastMessage.
            for (var i = 0; i < 50 && last != text; i++, await Task.Delay(100))
                last = (await GetAsync(otherClient, $"getchatrecipients/chatgroupid/{groupId}")).EnumerateArray().Single(r => r.GetProperty("recipientId").GetInt64() == other).GetProperty("lastMessage").GetString();
            Assert.Equal(text, last);
        }

        [Fact]
        public async Task AGroupOfBothGetsTheMessageAndItsMakerIsItsAdmin()
        {
            var (client, admin, _) = await AdminAsync();
            var (otherClient, other, _) = await OtherAsync();
            // Six hex characters of a GUID keep the group name short but distinct between runs.
            var groupId = await SaveGroupAsync(client, "team " + Guid.NewGuid().ToString("N")[..6], admin, other);

            var text = "hello team " + Guid.NewGuid();
            await PostAsync(client, "savechat", new { ChatGroupId = groupId, FromUserId = admin, Message = text });

            var messages = await GetAsync(otherClient, $"chatlist/chatgroupid/{groupId}");
            var recipients = await GetAsync(client, $"getchatrecipients/chatgroupid/{groupId}");
            // Single also fails if the message was stored twice in the group.
            Assert.Single(messages.EnumerateArray(), m => m.GetProperty("message").GetString() == text);
            // The admin created the group, so only the admin's recipient row is expected to have
            // isAdmin set.
            Assert.True(recipients.EnumerateArray().Single(r => r.GetProperty("recipientId").GetInt64() == admin).GetProperty("isAdmin").GetBoolean());
            Assert.False(recipients.EnumerateArray().Single(r => r.GetProperty("recipientId").GetInt64() == other).GetProperty("isAdmin").GetBoolean());
        }

        [Fact]
        public async Task WhenTwoUsersStarAMessageTheFirstCanUnstarItAlone()
        {
            var (client, admin, _) = await AdminAsync();
            var (otherClient, other, _) = await OtherAsync();
            var groupId = await SaveGroupAsync(client, "star " + Guid.NewGuid().ToString("N")[..6], admin, other);
            var chatId = await SendAsync(client, groupId, admin, "star me " + Guid.NewGuid());

            // The other user stars first and the admin second; the other user's second call on the
            // same message then toggles their own star off.
            await PostAsync(otherClient, $"starmessage/chatid/{chatId}/currentUser/{other}", new { });
            await PostAsync(client, $"starmessage/chatid/{chatId}/currentUser/{admin}", new { });
            var unstarred = await PostAsync(otherClient, $"starmessage/chatid/{chatId}/currentUser/{other}", new { });

            // After the unstar, isStared still holds the admin's id as a string, showing that only
            // the other user's star was removed.
            Assert.Equal(admin.ToString(), unstarred.GetProperty("result").GetProperty("isStared").GetString());
        }

        [Fact]
        public async Task AConversationIsReadByItsMessagesId()
        {
            var (client, admin, _) = await AdminAsync();
            var (_, other, _) = await OtherAsync();
            var groupId = await SaveGroupAsync(client, "talk " + Guid.NewGuid().ToString("N")[..6], admin, other);
            var text = "read me " + Guid.NewGuid();
            var chatId = await SendAsync(client, groupId, admin, text);

            // The conversation route takes a message's chat id rather than a group id.
            var conversation = await GetAsync(client, "conversation/" + chatId);

            // Single: the conversation read by this fresh message's id contains just that one
            // message.
            Assert.Equal(text, conversation.EnumerateArray().Single().GetProperty("message").GetString());
        }

        /// <summary>
        /// TestServer opens no real sockets, so the connection uses long polling over a handler
        /// created by the test server, which sends each HTTP request straight into the in-memory
        /// pipeline.
        /// </summary>
        private HubConnection Hub() => new HubConnectionBuilder()
            .WithUrl(new Uri(_program.Server.BaseAddress, "chathub"), HttpTransportType.LongPolling, o => o.HttpMessageHandlerFactory = _ => _program.Server.CreateHandler())
            .Build();

        [Fact]
        public async Task TheHubDeliversAMessageToTheRecipientAndTheReadReceiptToTheSender()
        {
            var (client, admin, sessionId) = await AdminAsync();
            var (_, other, otherSessionId) = await OtherAsync();
            var groupId = await SaveGroupAsync(client, "hub " + Guid.NewGuid().ToString("N")[..6], admin, other);
            await using var sender = Hub();
            await using var receiver = Hub();
            // TrySetResult lets a repeated event arrive without throwing; only the first payload
            // is kept.
            var received = new TaskCompletionSource<JsonElement>();
            var read = new TaskCompletionSource<JsonElement>();
            // Handlers are registered before StartAsync, so no event sent right after connecting
            // can be missed.
            receiver.On<JsonElement>("onMessageReceived", p => received.TrySetResult(p));
            sender.On<JsonElement>("UpdateReadStatus", p => read.TrySetResult(p));
            await sender.StartAsync();
            await receiver.StartAsync();
            // Each connection announces its session, user and active group; both name the new
            // group as active.
            await sender.InvokeAsync("UserConnected", new { SessionId = sessionId, UserId = admin, ActiveChatGroupId = groupId, IsReconnect = true });
            await receiver.InvokeAsync("UserConnected", new { SessionId = otherSessionId, UserId = other, ActiveChatGroupId = groupId, IsReconnect = true });

            await sender.InvokeAsync("SendPrivateMessage", new { SessionId = sessionId, ChatGroupId = groupId, FromUserId = admin, Message = "hello hub" });

            // WaitAsync throws a TimeoutException after 20 seconds, which fails the test instead
            // of letting it hang.
            var message = await received.Task.WaitAsync(TimeSpan.FromSeconds(20));
            var receipt = await read.Task.WaitAsync(TimeSpan.FromSeconds(20));
            Assert.Equal("hello hub", message.GetProperty("message").GetString());
            // readUsers carries the reader's id as a string; here that is the other user, who had
            // the group open when the message arrived.
            Assert.Equal(other.ToString(), receipt.GetProperty("readUsers").GetString());
        }

        /// <summary>
        /// The REST send pushes the message to the program's own hub as a SignalR client at
        /// currenturl + "chathub"; in tests that setting points at a forwarder on 127.0.0.1 to the test server.
        /// </summary>
        [Fact]
        public async Task AMessageSentOverRestReachesTheRecipientsHubConnection()
        {
            var (client, admin, _) = await AdminAsync();
            var (_, other, otherSessionId) = await OtherAsync();
            var groupId = await SaveGroupAsync(client, "rest " + Guid.NewGuid().ToString("N")[..6], admin, other);
            // The forwarder wraps a client of the test server and is disposed when the method
            // ends, after the finally block has put the setting back.
            using var forwarder = new Forwarder(_program.Server.CreateClient());
            var currentUrl = ConfigurationRegistry.Configuration["currenturl"];
            // The setting is global to the program, so the original value is saved first and
            // restored in finally even if the test fails.
            ConfigurationRegistry.Configuration["currenturl"] = forwarder.Url;
            await using var receiver = Hub();
            var received = new TaskCompletionSource<JsonElement>();
            receiver.On<JsonElement>("onMessageReceived", p => received.TrySetResult(p));
            try
            {
                await receiver.StartAsync();
                // ActiveChatGroupId is 0 here, unlike the hub test, where the group itself was
                // named.
                await receiver.InvokeAsync("UserConnected", new { SessionId = otherSessionId, UserId = other, ActiveChatGroupId = 0, IsReconnect = true });
                var text = "hello rest " + Guid.NewGuid();

                await PostAsync(client, "savechat", new { ChatGroupId = groupId, FromUserId = admin, Message = text });
                // The longer 30-second wait covers the extra hop from the REST call through the
                // forwarder back into the hub.
                var message = await received.Task.WaitAsync(TimeSpan.FromSeconds(30));

                Assert.Equal(text, message.GetProperty("message").GetString());
            }
            finally
            {
                ConfigurationRegistry.Configuration["currenturl"] = currentUrl;
            }
        }
    }
}
