/*
 * Holds static error-code strings for an invalid token and invalid permissions, readable without
 * an instance.
 */
namespace Ellano.Platform.Automation.Resources
{
    public class ErrorCodes
    {
        public ErrorCodes()
        {
           
        }
        public static string InvalidToken = "AA100101";
        public static string InvalidPermissions = "AA100101";
    }
}
