/*
 * Declares the manager contract for reminders, their status, background tasks and online-user
 * connections. Reminder and executed-action ids are strings here, while app ids are long. Queries
 * take a SelectRequest and changes take an ActionRequest. MigrateAsync and both RunEllanoTaskAsync
 * overloads return a bare Task with no response object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Reminders.Requests;

namespace Ellano.Platform.Reminders.Managers;
public interface IReminderManager : IManager
{
    Task MigrateAsync(SelectRequest request);

    Task<SelectResponse<Infos.Reminder>> GetReminderAsync(SelectRequest request, string ReminderId);
    
    Task<SelectResponse<Infos.Reminder>> GetReminderByRefGuidAsync(SelectRequest request, string RefGuid);

    Task<ActionResponse> ChangeReminderStatusAsync(ActionRequest request, string ReminderId, RecipientStatus status);

    Task<ActionResponse> SendReminderAsync(ActionRequest Srequest, Requests.Reminder ReminderRequest);

    /// <summary>
    /// Returns a plain long rather than a SelectResponse.
    /// </summary>
    Task<long> GetReminderCountAsync(SelectRequest request, string id, bool TasksOnly);

    Task<SelectResponse<List<Infos.Reminder>>> GetRemindersAsync(SelectRequest request, string ExecutedActionId, bool TaskOnly);

    Task<SelectResponse<List<Infos.Reminder>>> GetUnreadRemindersAsync(SelectRequest request);

    Task<SelectResponse<List<Infos.Reminder>>> GetRunnningProcessAsync(SelectRequest request);

    Task<SelectResponse<List<Infos.Reminder>>> GetUnreadTasksAsync(SelectRequest request);

    /// <summary>
    /// This overload takes no status value, unlike the overload above, which passes a
    /// RecipientStatus.
    /// </summary>
    Task<ActionResponse> ChangeReminderStatusAsync(ActionRequest request, string ExecutedActionId);

    Task RunEllanoTaskAsync<T>(ActionRequest request, string ProcessName, Func<T> function, bool RemindOnCompleted, long InstalledAppId);

    /// <summary>
    /// Same as the overload above plus PrimaryKeyKId. The function is a Func&lt;T&gt; whose result
    /// type the caller chooses.
    /// </summary>
    Task RunEllanoTaskAsync<T>(ActionRequest request, string ProcessName, Func<T> function, bool RemindOnCompleted, long InstalledAppId, long PrimaryKeyKId);

    Task<ActionResponse<Infos.OnlineUser>> SaveOnlineUserAsync(ActionRequest request, Requests.OnlineUser obj);

    /// <summary>
    /// Keyed by connection id rather than by user, and returns the OnlineUser in an ActionResponse.
    /// </summary>
    Task<ActionResponse<Infos.OnlineUser>> DeleteOnlineUserAsync(ActionRequest request, string connectionId);

    Task<ActionResponse> ChangeUserStatusToOfflineAsync(ActionRequest request, string connectionId);

    Task<SelectResponse<List<Infos.OnlineUser>>> GetOnlineUsersAsync(SelectRequest request);
}
