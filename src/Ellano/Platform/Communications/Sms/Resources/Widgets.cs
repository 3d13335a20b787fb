/*
 * Defines the key for the default SMS widget, built from the SMS key parameters with the Widget
 * type.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Sms.Resources
{
    public static class Widgets
    {
        public static UniqueKey SmsDefaultWidget = new UniqueKey(
          company: KeyParameters.Company,
          moduleType: KeyParameters.ModuleType,
          module: KeyParameters.Module,
          app: KeyParameters.App,
          type: UniqueType.Widget,
           key: "SmsDefaultWidget");
    }
}
