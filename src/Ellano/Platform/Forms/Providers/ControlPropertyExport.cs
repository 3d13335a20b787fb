/*
 * Exported name and default value of one control property, with a numeric control id.
 */
namespace Ellano.Platform.Forms.Providers
{
    public class ControlPropertyExport
    {
        public long ControlUniqueId { get; set; }

        public string PropertyName { get; set; }
        public string DefaultValue { get; set; }
    }
}
