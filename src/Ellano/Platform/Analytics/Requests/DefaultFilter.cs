/*
 * Records a default filter entry for one user on one report within an installed app, pointing at a
 * FilterId and storing up to nine option strings in Opt1 to Opt9. The class holds data only and
 * defines no validation or logic of its own.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Requests;
using System;
using Ellano.Platform;
using Ellano.Data;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class DefaultFilter : BaseRequest
    {
        public long DefaultFilterId { get; set; }

        public long InstalledAppId { get; set; }
        
        public long ReportId { get; set; }

        public long UserId { get; set; }

        public long FilterId { get; set; }

        public string Opt1 { get; set; }

        public string Opt2 { get; set; }

        public string Opt3 { get; set; }
        public string Opt4 { get; set; }
        
        public string Opt5 { get; set; }
        public string Opt6 { get; set; }
        public string Opt7 { get; set; }

        public string Opt8 { get; set; }
        public string Opt9 { get; set; }
    }
}
