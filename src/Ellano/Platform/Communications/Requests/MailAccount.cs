/*
 * Carries a mail account in a request: its server, login name and password, whether it is the
 * default, whether SSL is required, and its series.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Requests
{
    public class MailAccount : BaseRequest, IRequest
    {
        #region Public Properties

        public long MailAccountId { get; set; }
        public long MailServerId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool IsDefault { get; set; }
        public bool RequiredSSL { get; set; }

        public long SeriesId { get; set; }       

        #endregion
    }
}
