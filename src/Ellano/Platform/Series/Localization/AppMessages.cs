/*
 * Holds the keys of two localized messages, for an invalid token and an invalid permission.
 */
namespace Ellano.Platform.Series.Localization
{
    public static class AppMessages
    {
        public static string InvalidToken = "EllanoCrm_InvalidToken";
        public static string InvalidPermission = "EllanoCrm_InvalidPermission";
    }
}
