/*
 * Registers a form control as one row of EllanoForms_Controls under ControlId. Besides its name
 * and unique id it keeps a URL and a settings page URL, the JavaScript variable names for the
 * control and for its settings, an assembly name, a string of installed app ids and a JSON text
 * for the control.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class ControlEntity: BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        public string ControlName { get; set; }

        public string URL { get; set; }

        public string ControlUniqueId { get; set; }

        public string SettingsPageUrl { get; set; }

        public string JsVariableName { get; set; }

        public bool IsStaticControl { get; set; }

        public string SettingJsVariableName { get; set; }

        public string Assembly { get; set; }

        public string InstalledAppIds { get; set; }

        public string ControlJson { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoForms_Controls";
            }
        }

        public string __PkColumn
        {
            get { return "ControlId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
