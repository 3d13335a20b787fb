/*
 * Holds mail connection settings: a server host, port, username and password for SMTP sending, and
 * a matching set for POP receiving.
 */
namespace Ellano.Helpers.Email.Requests
{
    public class EmailConfiguration
    {
        public string SmtpServer { get; set; }
        public int SmtpPort { get; set; }
        public string SmtpUsername { get; set; }
        public string SmtpPassword { get; set; }
        public string PopServer { get; set; }
        public int PopPort { get; set; }
        public string PopUsername { get; set; }
        public string PopPassword { get; set; }
    }
}
