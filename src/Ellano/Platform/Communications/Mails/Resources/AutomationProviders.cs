/*
 * Defines the automation provider key for sending email, built from the mail key parameters with
 * the AutomationProviders type.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Mails.Resources
{
    public static class AutomationProviders
    {
      
        public static UniqueKey SendEmail = new UniqueKey(
            company: KeyParameters.Company,
            moduleType: KeyParameters.ModuleType,
            module: KeyParameters.Module,
            app: KeyParameters.App,
            type: UniqueType.AutomationProviders,
             key: "SendEmail");

    }
}
