/*
 * Constant names of the mail server, mail setting and mail forms for create and edit.
 */
namespace Ellano.Platform.Comments.Resources
{
    public static class Forms
    {
        public static string CreateMailServer = "EllanoForms_CreateMailServer";
        public static string CreateMailSetting = "EllanoForms_CraeteMailSetting";
        public static string CreateMail = "EllanoForms_CraeteMail";
        public static string EditMailServer = "EllanoForms_EditMailServer";
        public static string EditMailSetting = "EllanoForms_EditMailSetting";
    }
}
