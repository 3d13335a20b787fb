/*
 * Defines result action keys for a mail being sent and for it being delivered, both built from the
 * mail key parameters.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Mails.Resources
{
    public class ResultActions
    {
        public ResultActions()
        {

        }
        #region ResultActions
        /// <summary>
        /// MailSent and MailDelivered share every part except the key text.
        /// </summary>
        public static UniqueKey MailSent = new UniqueKey(
            key: "MailSent",
            company: KeyParameters.Company,
            type: UniqueType.ResultAction,
            module: KeyParameters.Module,
            app: KeyParameters.App,
            moduleType: KeyParameters.ModuleType);
       
        /// <summary>
        /// Only the key text MailDelivered tells this result apart from MailSent.
        /// </summary>
        public static UniqueKey MailDelivered = new UniqueKey(
            key: "MailDelivered",
            company: KeyParameters.Company,
            type: UniqueType.ResultAction,
            module: KeyParameters.Module,
            app: KeyParameters.App,
            moduleType: KeyParameters.ModuleType);
        #endregion

    }
}
