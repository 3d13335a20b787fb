/*
 * Holds two simple value shapes used in FormProperty's lists: a control property name with its
 * value, and a validation's type, regular expression and error message.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Forms.Providers
{
    public class PropertySetting
    {
        public string ControlPropertyName { get; set; }
        public string ControlPropertyValue { get; set; }
    }

    public class Validation
    {
        public string ValidationType { get; set; }
        public string RegularExp { get; set; }
        public string ErrorMessage { get; set; }
    }
}
