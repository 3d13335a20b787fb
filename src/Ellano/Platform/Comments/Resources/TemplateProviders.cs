/*
 * Name of the mail template provider.
 */
namespace Ellano.Platform.Comments.Resources
{
    public static class TemplateProviders
    {
        public static string Mails = "EllanoNotification_Template_Mails";
    }
}
