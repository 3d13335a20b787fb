namespace Ellano.Core.Helpers.Reminder.Requests
{
    /// <summary>
    /// Where a tapped Android reminder leads: app, form and record.
    /// </summary>
    public class RedirectOptions_android
    {
        public long InstalledAppId { get; set; }
        public long CreateFormId { get; set; }
        public long RefId { get; set; }
    }
 
}
