/*
 * Holds error code strings as public static fields for callers.
 */
namespace Ellano.Platform.Common.Resources
{
    public class ErrorCodes
    {
        public ErrorCodes()
        {
        }

        public static string InvalidToken="AA100101";
        public static string InvalidPermissions="AA100101";
    }
}
