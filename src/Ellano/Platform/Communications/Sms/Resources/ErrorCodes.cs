/*
 * Holds error code strings for the SMS app, read through static fields.
 */
namespace Ellano.Platform.Communications.Sms.Resources
{
    public class ErrorCodes
    {
        public ErrorCodes()
        {

        }
        #region Common
      
        public static string InvalidToken = "AA100101";
        public static string InvalidPermissions = "AA100101";

        #endregion
    }
}
