/*
 * Links a rich-text editor property for one form property to a token report and a data list name.
 */
using Ellano.Platform.Analytics.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class SummerNoteProperty
    {
        public long TextEditorPropertyId { get; set; }
        public long TokenReportId { get; set; }
        public string DataListName { get; set; }
        public long DocPropertyId { get; set; }
        public long FormPropertyId { get; set; }
    }
}
