/*
 * A filter pairing a column name with its values, scoped to a report id.
 */
namespace Ellano.Platform.Reminders.Providers
{
    public class ReminderFilter
    {
        #region [-> Public Properties <-]
        public string ColumnName { get; set; }
        public string ColumnValues { get; set; }
        public string FilterReportUniqueId { get; set; }
        #endregion [-> Public Properties <-]
    }
}
