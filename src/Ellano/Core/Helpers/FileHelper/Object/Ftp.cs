namespace Ellano.Core.Helpers.FileHelper.Object
{
    /// <summary>
    /// Ftp capabilities
    /// </summary>
    public class Ftp
    {
        /// <summary>
        /// Ftp host (ftp://host/)
        /// this is just domain name or ip
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Ftp username
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Ftp password
        /// </summary>
        public string Password { get; set; }
    }
}
