/*
 * Holds seven long ids that a reminder redirect can carry, covering forms, an installed app,
 * dashboards and a report; every id defaults to zero.
 */
namespace Ellano.Platform.Reminders.Requests
{
    public class RedirectOptions
    {
        public long CreateFormId { get; set; }
        public long InstalledAppId { get; set; }
        public long RefId { get; set; }
        public long FormPkId { get; set; }
        public long DashBoardId { get; set; }
        public long DashBoardGrpId { get; set; }
        public long ReportId { get; set; }
    }
}
