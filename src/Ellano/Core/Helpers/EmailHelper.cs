/*
 * Sends email over SMTP. SendMailToRegisterTenantAsync reads server settings and a user:password
 * pair from the DefaultEmailSettings configuration section, builds an SmtpClient and hands it to
 * SendAsync. SendAsync builds a MailMessage from the recipients, optional sender, copies, reply-to
 * address and attachments, which it loads through an IFileHelper resolved from the dependency
 * container. It then sends the message synchronously, and exceptions raised by the send call come
 * back as an error ActionResponse instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Ellano.Configurations;
using FileInfo = Ellano.Core.Helpers.Files.Infos.File;
using Ellano.Dependency;
using Ellano.Platform.Data;

namespace Ellano.Core.Helpers {
	public class EmailHelper {



		/// <summary>
		/// Empty or null entries in cc, bcc and filesToAttach are skipped. A null or empty to
		/// returns an InvalidRecipient error before any message is built.
		/// </summary>
		public async static Task<ActionResponse> SendAsync(
				SmtpClient client,
				string to, string subject, string body, Dictionary<string, string> replacements,
				string from = null,
				IEnumerable<string> cc = null, IEnumerable<string> bcc = null,
				IEnumerable<string> filesToAttach = null,
				bool isBodyHtml = true, MailPriority priority = MailPriority.Normal, string replyTo = null) {
			IFileHelper fileHelper = DependencyConfig.Resolve<IFileHelper>();
			if (string.IsNullOrEmpty(to))
				return ActionResponse.CreateErrorResponse("InvalidRecipient", "Recipient (to) cannot be empty or null.");
			var message = new MailMessage() {
				IsBodyHtml = isBodyHtml,
				Subject = subject,
				Body = body,
			};
			message.To.Add(to);
			if (from != null)
				message.From = new MailAddress(from);
			if (cc != null) {
				foreach (var ccitem in cc.Where(item => !string.IsNullOrEmpty(item)))
					message.CC.Add(ccitem);
			}
			if (bcc != null) {
				foreach (var bccitem in bcc.Where(item => !string.IsNullOrEmpty(item)))
					message.Bcc.Add(bccitem);
			}
			if (filesToAttach != null) {
				int Index = 0;
				// Each path is looked up and its stream opened, but only files whose info reports
				// Exists become attachments, named by the info's FileName.
				foreach (string fileName in filesToAttach.Where(item => !string.IsNullOrEmpty(item))) {
					Index++;
					FileInfo fileExist = fileHelper.GetFileInfo(fileName);
					var stream = await fileHelper.GetStreamAsync(fileName);
					if (fileExist.Exists)
						message.Attachments.Add(new Attachment(stream, fileExist.FileName));
				}
			}
			if (!string.IsNullOrEmpty(replyTo))
				message.ReplyToList.Add(new MailAddress(replyTo));
			// Timeout is in milliseconds, so 2000000 allows about 2000 seconds, roughly 33
			// minutes.
			client.Timeout = 2000000;
			message.BodyEncoding = Encoding.UTF8;
			message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
			try {
				// Any exception from sending becomes a SendFailed response carrying the exception
				// message.
				client.Send(message);
				message.Dispose();
				return ActionResponse.CreateSuccessResponse("Message sent Successfully");
			} catch (Exception ex) {
				return ActionResponse.CreateErrorResponse("SendFailed", ex.Message);
			}
		}

		public async static Task<ActionResponse> SendMailToRegisterTenantAsync(string toemailaddress, string Subject, string body, List<string> files) {
			string? mailsetting = ConfigurationRegistry.Configuration["DefaultEmailSettings:setting"];
			// A missing or empty setting returns an error with code "404".
			if (!string.IsNullOrEmpty(mailsetting)) {
				// The setting holds Base64 text of "user:password". Splitting with a count of 2
				// cuts only at the first colon, so "a:b:c" gives "a" and "b:c".
				mailsetting = Encoding.UTF8.GetString(Convert.FromBase64String(mailsetting));
				string[] credentials = mailsetting.Split(':', 2);
				string Encryptedemail = credentials[0];
				string Encryptedpwd = credentials[1];

				// Port and the two flags go through int.Parse and bool.Parse, so each must be
				// present and well-formed or this line throws.
				SmtpClient smtp = new SmtpClient(ConfigurationRegistry.Configuration["DefaultEmailSettings:smtpclient"]) { Port = int.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:port"]), UseDefaultCredentials = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:defaultcredentials"]), EnableSsl = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:enablessl"]) };
				smtp.Credentials = new NetworkCredential(Encryptedemail, Encryptedpwd);

				// The user part serves as both the login and the From address. No replacements, cc
				// or bcc are passed.
				var response = await EmailHelper.SendAsync(smtp, toemailaddress, Subject, body, null, Encryptedemail, null, null, files);

				// An error is rebuilt from the inner code and message. On success the inner
				// response is attached alongside its message.
				if (response.Status == ResponseStatus.Error)
					return ActionResponse.CreateErrorResponse(response.Code, response.Message);
				else
					return ActionResponse.CreateSuccessResponse(response.Message, response);
			} else
				return ActionResponse.CreateErrorResponse("404", "Default Mail Setting Not Found");

		}
	}
}
