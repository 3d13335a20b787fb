/*
 * Portable description of a control for export. It holds names, URLs, JavaScript variable names, a
 * static flag, an assembly name, data type ids, installed app unique ids in one string, and
 * exported properties.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;
namespace Ellano.Platform.Forms.Providers
{
    public class ControlExport : BaseProvider
    {
        #region Public Properties 
        public string ControlName { get; set; }
        public string URL { get; set; }

        public string SettingsPageUrl { get; set; }

        public string ControlUniqueId { get; set; }

        public string JsVariableName { get; set; } 
        public bool IsStaticControl { get; set; }
        public string  SettingJsVariableName { get; set; }
        public string Assembly { get; set; }
        public List<long> DataTypeIds { get; set; }
        public string InstalledAppUniquids { get; set; }

        public List<ControlPropertyExport> ControlProperties { get; set; }
        #endregion
    }
}
