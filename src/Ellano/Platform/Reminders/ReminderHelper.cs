/*
 * Adds to ReminderHelper a recipient lookup. It forwards the select request, data row and contact
 * columns to the inherited GetReceipientsAsync and passes null as that method's fourth argument.
 */
using System.Data;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Reminders
{
    public partial class ReminderHelper : BaseActionProvider
    {
        public async Task<List<Recipient>> GetReceipientsListAsync(
            SelectRequest srequest,
            DataRow row,
            string ContactColumns)
        {
            return await GetReceipientsAsync(srequest, row, ContactColumns, null);
        }
    }
}
