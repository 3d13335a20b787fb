/*
 * Holds the name of the table that SMS senders are stored in.
 */
namespace Ellano.Platform.Communications.Sms.Resources
{
    public static class Tables
    {
        public static string SmsSender = "galmeliocommunications_smssenders";
       
    }    
}
