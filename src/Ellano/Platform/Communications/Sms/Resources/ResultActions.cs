/*
 * Defines the result action key raised when an SMS is delivered, built from the SMS key parameters
 * with the ResultAction type.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Sms.Resources
{
    public class ResultActions
    {
        public ResultActions()
        {

        }

     
        #region ResultActions
        public static UniqueKey SmsDelivered = new UniqueKey(
            key: "SmsDelivered",
            company: KeyParameters.Company,
            type: UniqueType.ResultAction,
            module: KeyParameters.Module,
            app: KeyParameters.App,
            moduleType: KeyParameters.ModuleType);
       

 #endregion

    }
}
