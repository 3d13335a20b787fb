using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// 003 ChatsController (apis/telronex/Chats) and 025 ChatHub (/chathub). The second user is a
    /// recipient id of the tenant with no login of its own; the admin's session serves both.
    /// </summary>
    [Collection("Program")]
    public class ChatTests
    {
        private const string Chats = "apis/telronex/Chats/";
        private readonly ProgramFixture _program;

        public ChatTests(ProgramFixture program) => _program = program;

        private async Task<(HttpClient Client, long UserId, string SessionId)> AdminAsync()
        {
            var client = _program.Anonymous();
            var response = await client.PostAsJsonAsync("Account/ValidateAndLogin", new { UserName = ProgramFixture.AdminUserName, Password = ProgramFixture.AdminPassword });
            var session = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("currentSession");
            var sessionId = session.GetProperty("sessionId").GetString();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", sessionId);
            _program.Restore();
            return (client, UserId(session).Value, sessionId);
        }

        private static long? UserId(JsonElement e) => e.ValueKind != JsonValueKind.Object ? null
            : e.TryGetProperty("userId", out var id) && id.ValueKind == JsonValueKind.Number ? id.GetInt64()
            : e.EnumerateObject().Select(p => UserId(p.Value)).FirstOrDefault(v => v != null);

        private static async Task<JsonElement> GetAsync(HttpClient client, string path) =>
            JsonDocument.Parse(await client.GetStringAsync(Chats + path)).RootElement.GetProperty("result");

        private static async Task<JsonElement> PostAsync(HttpClient client, string path, object body)
        {
            var response = await client.PostAsJsonAsync(Chats + path, body);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        private static async Task<long> SaveGroupAsync(HttpClient client, string name, long userId, long otherId)
        {
            var group = await PostAsync(client, "savechatgroup", new { GroupName = name, IsPrivate = false, Users = new[] { new { RecipientId = userId }, new { RecipientId = otherId } } });
            return group.GetProperty("result").GetProperty("chatGroupId").GetInt64();
        }

        [Fact]
        public async Task AMessageToAnotherUserMakesTheirPrivateGroupAndIsListedInIt()
        {
            var (client, admin, _) = await AdminAsync();
            var other = admin + 1001;

            var text = "hello private " + Guid.NewGuid();
            await PostAsync(client, "savechat", new { FromUserId = admin, ToUserId = other, Message = text });

            var group = await GetAsync(client, $"getchatgroup/fromuserid/{admin}/touserid/{other}/isprivate/true/groupname/none");
            var groupId = group.GetProperty("chatGroupId").GetInt64();
            var messages = await GetAsync(client, $"chatlist/chatgroupid/{groupId}");
            var recipients = await GetAsync(client, $"getchatrecipients/chatgroupid/{groupId}");

            Assert.Contains(messages.EnumerateArray(), m => m.GetProperty("message").GetString() == text);
            Assert.Equal(new[] { admin, other }, recipients.EnumerateArray().Select(r => r.GetProperty("recipientId").GetInt64()).OrderBy(x => x));
        }

        [Fact]
        public async Task AGroupOfBothGetsTheMessageAndItsMakerIsItsAdmin()
        {
            var (client, admin, _) = await AdminAsync();
            var other = admin + 1002;
            var groupId = await SaveGroupAsync(client, "team " + Guid.NewGuid().ToString("N")[..6], admin, other);

            var text = "hello team " + Guid.NewGuid();
            await PostAsync(client, "savechat", new { ChatGroupId = groupId, FromUserId = admin, Message = text });

            var messages = await GetAsync(client, $"chatlist/chatgroupid/{groupId}");
            var recipients = await GetAsync(client, $"getchatrecipients/chatgroupid/{groupId}");
            Assert.Single(messages.EnumerateArray(), m => m.GetProperty("message").GetString() == text);
            Assert.True(recipients.EnumerateArray().Single(r => r.GetProperty("recipientId").GetInt64() == admin).GetProperty("isAdmin").GetBoolean());
            Assert.False(recipients.EnumerateArray().Single(r => r.GetProperty("recipientId").GetInt64() == other).GetProperty("isAdmin").GetBoolean());
        }

        private HubConnection Hub() => new HubConnectionBuilder()
            .WithUrl(new Uri(_program.Server.BaseAddress, "chathub"), HttpTransportType.LongPolling, o => o.HttpMessageHandlerFactory = _ => _program.Server.CreateHandler())
            .Build();

        [Fact]
        public async Task TheHubDeliversAMessageToTheRecipientAndTheReadReceiptToTheSender()
        {
            var (client, admin, sessionId) = await AdminAsync();
            var other = admin + 1003;
            var groupId = await SaveGroupAsync(client, "hub " + Guid.NewGuid().ToString("N")[..6], admin, other);
            await using var sender = Hub();
            await using var receiver = Hub();
            var received = new TaskCompletionSource<JsonElement>();
            var read = new TaskCompletionSource<JsonElement>();
            receiver.On<JsonElement>("onMessageReceived", p => received.TrySetResult(p));
            sender.On<JsonElement>("UpdateReadStatus", p => read.TrySetResult(p));
            await sender.StartAsync();
            await receiver.StartAsync();
            await sender.InvokeAsync("UserConnected", new { SessionId = sessionId, UserId = admin, ActiveChatGroupId = groupId, IsReconnect = true });
            await receiver.InvokeAsync("UserConnected", new { SessionId = sessionId, UserId = other, ActiveChatGroupId = groupId, IsReconnect = true });

            await sender.InvokeAsync("SendPrivateMessage", new { SessionId = sessionId, ChatGroupId = groupId, FromUserId = admin, Message = "hello hub" });

            var message = await received.Task.WaitAsync(TimeSpan.FromSeconds(20));
            var receipt = await read.Task.WaitAsync(TimeSpan.FromSeconds(20));
            Assert.Equal("hello hub", message.GetProperty("message").GetString());
            Assert.Equal(other.ToString(), receipt.GetProperty("readUsers").GetString());
        }
    }
}
