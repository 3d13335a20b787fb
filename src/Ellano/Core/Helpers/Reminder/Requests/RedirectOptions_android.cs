/*
 * Mutable holder of seven long identifiers, each zero until set; the class does no checking or
 * linking between them.
 */
namespace Ellano.Core.Helpers.Reminder.Requests
{
    public class AndroidRedirectOptions
    {
        public long InstalledAppId { get; set; }
        public long CreateFormId { get; set; }
        public long RefId { get; set; }
        public long FormPkId { get; set; }
        public long DashBoardId { get; set; }
        public long DashBoardGrpId { get; set; }
        public long ReportId { get; set; }
    }
 
}
