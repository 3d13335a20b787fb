/*
 * Defines the automation provider key for sending SMS, built from the SMS key parameters with the
 * AutomationProviders type.
 */
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Sms.Resources
{
    public static class AutomationProviders
    {  
        public static UniqueKey SendSms = new UniqueKey(
            company: KeyParameters.Company,
            moduleType:KeyParameters.ModuleType,
            module: KeyParameters.Module,
            app: KeyParameters.App,
            type: UniqueType.AutomationProviders,
             key: "SendSms");
    }
}
