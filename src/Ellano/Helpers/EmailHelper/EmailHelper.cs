/*
 * Sends mail through System.Net.Mail. Send builds a MailMessage from its arguments and adds
 * attachments read through an IFileHelper taken from DependencyConfig. It sends through the
 * SmtpClient it is given and turns any exception into an error ActionResponse. The
 * SendMailToRegisterTenant overloads read an encoded account setting from configuration, build a
 * client and pass the account as sender to Send. getEmbeddedImage builds an HTML view that carries
 * a one-pixel inline image.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Web;
using System.Collections.Generic;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Data;
namespace Ellano.Helpers.EmailHelper
{
    public class EmailHelper
    {
        /// <summary>
        /// To send mail
        /// </summary>
        /// <param name="to">Recipient email address</param>
        /// <param name="subject">The heading or subject for the email message</param>
        /// <param name="body">Body of the mail</param>
        /// <param name="replacements">Replacements needed for body</param>
        /// <param name="cc">List of Carbon Copy addresses</param>
        /// <param name="bcc">List of Blind Carbon Copy addresses</param>
        /// <returns>error response if mail send is failed, success response if mail is sent</returns>
        public static ActionResponse Send(SmtpClient client, string to, string subject, string body, Dictionary<string, string> replacements, string from = null, IEnumerable<string> cc = null, IEnumerable<string> bcc = null, IEnumerable<string> filesToAttach = null, bool isBodyHtml = true, MailPriority priority = MailPriority.Normal,string replyTo=null)
        {
            // Resolved on each call; the container creates a new instance for every resolve.
            IFileHelper f = DependencyConfig.Resolve<IFileHelper>();
            MailMessage message = null;
            // Only the empty string is tested here; the message is built for any other value of
            // to.
            if (to != "")
            {
                message = new MailMessage();
                message.To.Add(to);
                if (from != null) message.From = new MailAddress(from);
                message.IsBodyHtml = isBodyHtml;
                message.Subject = subject;
                message.Body = body;
            }
            if (bcc != null)
            {
                var bccList = bcc.ToList();
                // Null or empty addresses in the cc and bcc lists are skipped, not added.
                foreach (string bccAddress in bccList)
                    if (!string.IsNullOrEmpty(bccAddress)) message.Bcc.Add(bccAddress);
            }
            if (cc != null)
            {
                var ccList = cc.ToList();
                foreach (string ccAddress in ccList)
                    if (!string.IsNullOrEmpty(ccAddress)) message.CC.Add(ccAddress);
            }
            if (filesToAttach != null)
            {
                var i = 0;
                foreach (string fileToAttach in filesToAttach)
                {
                    i = i + 1;
                    if (string.IsNullOrEmpty(fileToAttach)) continue;

                    // Each named file is looked up and opened through the file helper. It becomes
                    // an attachment only when the lookup reports that it exists, and FileType
                    // supplies the attachment's content type.
                    FileHelper.Object.FileInfo fileInfo = f.GetFileInfo(fileToAttach);
                    Stream stream = f.GetStream(fileToAttach);
                    if (fileInfo.Exists)
                    {
                        Attachment mailAttachment = new Attachment(stream, fileInfo.FileType);
                        message.Attachments.Add(mailAttachment);
                    }
                }
            }
            // A reply-to address is added only when one is given and it is not empty.
            if (replyTo != "" && replyTo != null)
            {
                message.ReplyToList.Add(new MailAddress(replyTo));
            }
            // Timeout is in milliseconds, so 2,000,000 allows about 33 minutes for the send.
            client.Timeout = 2000000;
            message.BodyEncoding = Encoding.UTF8;
            message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
            try
            {
                // Disposing the message also disposes its attachments and the streams behind them.
                client.Send(message);
                message.Dispose();

            }
            catch (System.Exception e)
            {
                // Any failure during sending comes back as error code "1" with the exception's
                // message.
                return ActionResponse.CreateErrorResponse("1",e.Message);
            }


            return ActionResponse.CreateSuccessResponse("Message sent Successfully");
        }
        /// <summary>
        /// The resource's content id is used in a cid: reference, so mail clients show the
        /// one-pixel image from the attached file and not from a URL.
        /// </summary>
        private static AlternateView getEmbeddedImage(String filePath, string VersionGuid, string BodyOfMessage)
        {
            LinkedResource inline = new LinkedResource(filePath);
            inline.ContentId = VersionGuid;
            string HtmlBody = BodyOfMessage + @"<img height='1px' width='1px' src='cid:" + inline.ContentId + @"'/>";
            AlternateView alternateView = AlternateView.CreateAlternateViewFromString(HtmlBody, null, "text/html");
            alternateView.LinkedResources.Add(inline);
            return alternateView;
        }
        private static void SendMailToRegisterTenant_default(string toemailaddress, string Subject, string body)
        {

            string USERNAME_des = Encoding.Unicode.GetString(Convert.FromBase64String("aW5mb0BiaXpnYXplLmNvbQ=="));
            string PASSWORD_DES = Encoding.Unicode.GetString(Convert.FromBase64String("Qml6LlRlYW0="));
            SmtpClient client = new SmtpClient("smtp.gmail.com")
            {
                Port = 587,

                UseDefaultCredentials = true,
                EnableSsl = true,
                Credentials = new NetworkCredential(USERNAME_des, PASSWORD_DES)

            };
            // Passes no replacements and a fixed sender, and does not return the Send result.
            ActionResponse result=Send(client, toemailaddress, Subject, body, null, "info@mailer.example");
        }
        public static void SendMailToRegisterTenant(string toemailaddress, string Subject, string body)
        {
            // The setting is base64 of UTF-8 text "account:password". Split(':', 2) cuts at the
            // first colon only, so "a:b:c" gives account "a" and password "b:c". When the setting
            // is missing or empty, nothing is sent.
            string setting = Ellano.Configurations.ConfigurationRegistry.Configuration["DefaultEmailSettings:setting"];
            if (!string.IsNullOrEmpty(setting))
            {
                 setting = Encoding.UTF8.GetString(Convert.FromBase64String(setting));
                string[] auth = setting.Split(':', 2);
                string email = auth[0];
                string pwd = auth[1];
                SmtpClient client = new SmtpClient("smtp.gmail.com")
                {
                    Port = 587,
                    UseDefaultCredentials = false,
                    EnableSsl = true
                };
                {
                    // The inner braces are a plain block, and the credentials apply to the client
                    // built just above.
                    client.Credentials = new NetworkCredential(email, pwd);
                };
              
                // The Send response is discarded, so callers of this overload cannot see whether
                // sending failed.
                ActionResponse result = Send(client, toemailaddress, Subject, body, null, email);
            }

         
        }
        /// <summary>
        /// Host, port, default-credential and SSL flags come from DefaultEmailSettings. int.Parse
        /// and bool.Parse throw if any of those values is missing or malformed.
        /// </summary>
        public static ActionResponse SendMailToRegisterTenant(string toemailaddress, string Subject, string body, List<string> files)
        {

            string setting = Ellano.Configurations.ConfigurationRegistry.Configuration["DefaultEmailSettings:setting"];
            if (!string.IsNullOrEmpty(setting))
            {
                setting = Encoding.UTF8.GetString(Convert.FromBase64String(setting));
                string[] auth = setting.Split(':', 2);
                string email = auth[0];
                string pwd = auth[1];
                SmtpClient client = new SmtpClient(Configurations.ConfigurationRegistry.Configuration["DefaultEmailSettings:smtpclient"])
                {
                    Port = int.Parse(Configurations.ConfigurationRegistry.Configuration["DefaultEmailSettings:port"]),
                    UseDefaultCredentials = bool.Parse(Configurations.ConfigurationRegistry.Configuration["DefaultEmailSettings:defaultcredentials"]),
                    EnableSsl = bool.Parse(Configurations.ConfigurationRegistry.Configuration["DefaultEmailSettings:enablessl"])
                };
                {
                    client.Credentials = new NetworkCredential(email, pwd);
                };

               var sendResult= Send(client, toemailaddress, Subject, body, null, email,filesToAttach: files);
                // An error keeps Send's code and message. On success, Send's response is returned
                // as the data of a new success response.
                if (sendResult.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse(sendResult.Code,sendResult.Message);
                }
                return ActionResponse.CreateSuccessResponse(sendResult.Message, sendResult);
            }
            // Returned when the account setting is missing or empty, before any client is built.
            return ActionResponse.CreateErrorResponse("404","Default Mail Setting Not Found");
        }
    }
}
