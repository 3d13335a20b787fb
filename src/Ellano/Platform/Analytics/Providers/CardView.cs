/*
 * Carries a card viewer's settings as plain auto-properties with no logic or validation. Column
 * names and the template are kept as raw strings, and the report is referenced by its ReportId.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Providers
{
    public class CardView : BaseProvider
    {
        public long CardViewId { get; set; }
        public string CardName { get; set; }
        public string DisplayName { get; set; }
        public string AppliedColumn { get; set; }
        public string AssignColumn { get; set; }
        public bool IsDivideGroup { get; set; }
        public string TemplateText { get; set; }
        public long ReportId { get; set; }
        public int DisplayModeTypeId { get; set; }
        public bool ViewAll { get; set; }
    }
}
