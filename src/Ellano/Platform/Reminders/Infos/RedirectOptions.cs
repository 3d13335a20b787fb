/*
 * Seven long identifiers for a form, app, reference, report and dashboard; Reminder holds one as
 * RedirectOptionsObject.
 */
namespace Ellano.Platform.Reminders.Infos
{
    public class RedirectOptions
    {
        public long CreateFormId { get; set; }
        public long InstalledAppId { get; set; }
        public long RefId { get; set; }
        public long FormPkId { get; set; }
        public long ReportId { get; set; }
        public long DashBoardId { get; set; }
        public long DashBoardGrpId { get; set; }
    }
}
