/*
 * Defines the form key for creating an SMS; the same key text appears in the configuration and
 * role setting keys, which the type tells apart.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Sms.Resources
{
    public class Forms
    {
        public Forms()
        {

        }

        #region Forms
        public static UniqueKey CreateSms = new UniqueKey(
           key: "CreateSms",
           company: KeyParameters.Company,
           type: UniqueType.Form,
           module: KeyParameters.Module,
           app: KeyParameters.App,
           moduleType: KeyParameters.ModuleType);
        #endregion
    }
}
