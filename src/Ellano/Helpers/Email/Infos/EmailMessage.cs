/*
 * Describes one email message as an info object: a sender, To, CC and BCC recipient lists, a
 * subject and content.
 */
using System.Collections.Generic;

namespace Ellano.Helpers.Email.Infos
{
    public class EmailMessage
    {
        /// <summary>
        /// All three recipient lists start empty, so addresses can be added at once; FromAddress
        /// stays null until set.
        /// </summary>
        public EmailMessage(){
            ToAddresses = new List<EmailAddress>();
            CCAddresses = new List<EmailAddress>();
            BCCAddresses = new List<EmailAddress>();
        }
        public EmailAddress FromAddress { get; set; }
        public List<EmailAddress> ToAddresses { get; set; }
        public List<EmailAddress> CCAddresses { get; set; }
        public List<EmailAddress> BCCAddresses { get; set; }
        public string Subject { get; set; }
        public string Content { get; set; }
    }
}
