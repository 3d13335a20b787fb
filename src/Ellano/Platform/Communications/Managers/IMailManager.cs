/*
 * Declares the mail manager operations and a static helper that builds an SmtpClient. The helper
 * reads SMTP settings for the caller's domain through the common manager. For any setting the
 * domain lacks, it falls back to the DefaultEmailSettings configuration section. It then decodes
 * the stored credentials and sets host, port, SSL and credentials on the client. While the lookup
 * runs, the request's tenant id is set to 0, and it is put back afterward.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Ellano.Data.Sql;
using Ellano.Platform.Communications.Infos;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Automation.Enums;

using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Microsoft.Extensions.Configuration;

using System.Net;
using System.Net.Mail;
using Ellano.Configurations;
using Ellano.Dependency;
using Ellano.Platform.Common.Managers;

namespace Ellano.Platform.Communications.Managers
{
    public interface IMailManager : IManager
    {
        Task<SelectResponse<Infos.MailAccount>> GetDefaultMailAccountAsync(SelectRequest request);
        Task<ActionResponse<Infos.Mail>> SendMailAsync(ActionRequest request, Ellano.Platform.Communications.Requests.Mail mailReq);
        Task<long> GetMailCountAsync(SelectRequest request, string ExecutedActionId);
        Task<SelectResponse<MailServer>> GetMailServerAsync(SelectRequest request, long MailServerId);

        /// <summary>
        /// If the setting value comes back empty, the client is returned with none of its host,
        /// port, SSL or credentials set here.
        /// </summary>
        public static async Task<SmtpClient> GetDefaultMailSettings(SelectRequest srequest)
        {
            // These five names become the keys of smtpdictionary; both branches below fill all
            // five, so the reads further down always find the key, though its value may be null.
            var settings = new string[] { "setting", "smtpclient", "port", "enablessl", "defaultcredentials" };
            var smtpdictionary = new Dictionary<string, string>();
            var configuration = ConfigurationRegistry.Configuration;
            SmtpClient smtp = new SmtpClient();

            #region Get Domain Settings

            var _commonManager = DependencyConfig.Resolve<ICommonManager>();
            var domainurl = srequest.Identity.AppUrl;
            var reqTenantid = srequest.Identity.TenantId;
            // Domain settings are looked up with tenant id 0, and the caller's tenant id is
            // restored right after the call returns.
            srequest.Identity.TenantId = 0;
            var settingData = await _commonManager.GetDomainSettingsAsync(srequest, domainurl);
            srequest.Identity.TenantId = reqTenantid;
            if (settingData.Result != null && settingData.Result.Count > 0)
            {

                foreach (var setting in settings)
                {
                    // Find returns the first setting whose type name matches exactly, or null.
                    var smtpSetting = settingData.Result.Find(smtp => smtp.SettingtypeName == setting);
                    if (smtpSetting != null)
                    {
                        smtpdictionary[setting] = smtpSetting.SettingValue;
                    }
                    else
                    {
                        // The fallback is per setting, so a domain can supply some values and take
                        // the rest from configuration, e.g. its own port with the default host.
                        smtpdictionary[setting] = configuration["DefaultEmailSettings:" + setting];
                    }
                }

            }
            else
            {
                smtpdictionary["setting"] = configuration["DefaultEmailSettings:setting"];
                smtpdictionary["smtpclient"] = configuration["DefaultEmailSettings:smtpclient"];
                smtpdictionary["port"] = configuration["DefaultEmailSettings:port"];
                smtpdictionary["enablessl"] = configuration["DefaultEmailSettings:enablessl"];
                smtpdictionary["defaultcredentials"] = configuration["DefaultEmailSettings:defaultcredentials"];
            }
            #endregion

            if (!String.IsNullOrEmpty(smtpdictionary["setting"]))
            {
                // "setting" holds base64 UTF-8 text in the form user:password, split at the first
                // ':' only, so a password that contains ':' is kept whole.
                var fromemails = Encoding.UTF8.GetString(Convert.FromBase64String(smtpdictionary["setting"]));
                // If the decoded text has no ':', Split gives a single element, and reading
                // credentials[1] then throws.
                string[] credentials = fromemails.Split(':', 2);
                var Encryptedemail = credentials[0];
                var Encryptedpwd = credentials[1];

                smtp.Host = smtpdictionary["smtpclient"];
                // int.Parse and Boolean.Parse throw if a value is null or malformed, e.g. a port
                // of "587x" or an enablessl of "yes".
                smtp.Port = int.Parse(smtpdictionary["port"]);
                smtp.UseDefaultCredentials = Boolean.Parse(smtpdictionary["defaultcredentials"]);
                smtp.EnableSsl = Boolean.Parse(smtpdictionary["enablessl"]);
                // Setting UseDefaultCredentials replaces the client's credentials, so the explicit
                // NetworkCredential is assigned last and is the one the client keeps.
                smtp.Credentials = new NetworkCredential(Encryptedemail, Encryptedpwd);

            }
            return smtp;
        }
    }
}
