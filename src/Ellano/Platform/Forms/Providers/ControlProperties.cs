/*
 * Pairs a control's unique key with one property name and that property's default value.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Forms.Providers
{
   public  class ControlProperties
    {
        public UniqueKey ControlUniqueKey { get; set; }
        public string PropertyName { get; set; }
        public string DefaultValue { get; set; }        
    }
}
