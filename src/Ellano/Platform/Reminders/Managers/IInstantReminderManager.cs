/*
 * Declares the manager contract for instant reminders: listing them, reading their filters and a
 * default report, and running them. The three queries take a SelectRequest and wrap results in a
 * SelectResponse. ExecuteInstantRemindersAsync takes an ActionRequest and returns a bare Task, so
 * its caller gets no response object back.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Managers;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Reminders.Providers;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Tenants.Managers;
using Ellano.Platform.Communications.Enums;
using Ellano.Core.Helpers.Files;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Platform.Keys;
using Ellano.Platform.Forms.Requests;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Reminders.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Sms.Requests;
using Ellano.Platform.AppKeys.Managers;
using Ellano.Platform.Templates.Managers;
using InstantReminder = Ellano.Platform.Reminders.Infos.InstantReminder;
using ReminderFilter = Ellano.Platform.Reminders.Infos.ReminderFilter;
using DefaultReminderReport = Ellano.Platform.Reminders.Infos.DefaultReminderReport;

namespace Ellano.Platform.Reminders.Managers;

public interface IInstantReminderManager : Ellano.Platform.Managers.IManager
{
    public Task<SelectResponse<List<InstantReminder>>> GetAllInstantRemindersAsync(SelectRequest request);

    public Task<SelectResponse<List<ReminderFilter>>> GetReminderFiltersAsync(SelectRequest request);

    /// <summary>
    /// DefaultReportId selects the report, and the result is a single DefaultReminderReport, not a
    /// list.
    /// </summary>
    public Task<SelectResponse<DefaultReminderReport>> GetDefaultReminderReportAsync(SelectRequest request, long DefaultReportId);

    public Task ExecuteInstantRemindersAsync(ActionRequest request);
}
