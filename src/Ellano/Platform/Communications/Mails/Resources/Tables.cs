/*
 * Holds the name of the table that mail accounts are stored in.
 */
namespace Ellano.Platform.Communications.Mails.Resources
{
    public static class Tables
    {
        public static string MailAccounts = "galmeliocommunications_mailaccounts";
       
    }    
}
