/*
 * Groups the form, app, record, report and dashboard ids used as redirect options. It is
 * Serializable and has a parameterless constructor.
 */
using System;

namespace Ellano.Platform.Reminders.Entities
{
    [Serializable()]
    public class RedirectOptionsEntity
    {
        public long CreateFormId { get; set; }
        public long InstalledAppId { get; set; }
        public long RefId { get; set; }
        public long FormPkId { get; set; }
        public long ReportId { get; set; }
        public long DashBoardId { get; set; }
        public long DashBoardGrpId { get; set; }
        public RedirectOptionsEntity()
        {

        }
    }
}
