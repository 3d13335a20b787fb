/*
 * Data for a rule provider: the app, document type and report it belongs to by unique id, and the
 * document property and report column it names. It also holds its rules and the Report object.
 */
using Ellano.Platform.Analytics.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Automation.Providers
{
    public class RuleProvider
    {
        public string RuleProviderName { get; set; }
        public string AppUniqueId { get; set; }
        public string DoctypeUniqueId { get; set; }
        public string ReportUniqueId { get; set; }
        public string? DocPropertyName { get; set; }
        public string ReportColumnName { get; set; }

        public List<Rule> Rules { get; set; }
        public Report Report { get; set; }
    }
}
