/*
 * Declares the email contract: Send takes a request message, and ReceiveEmail takes a count
 * defaulting to 10 and returns info messages.
 */
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using Ellano.Core.Helpers;
using Ellano.Helpers.Email.Infos;
using Ellano.Helpers.Email.Requests;
using EmailAddress = Ellano.Helpers.Email.Infos.EmailAddress;
using EmailMessage = Ellano.Helpers.Email.Requests.EmailMessage;
namespace Ellano.Helpers.Email.Services
{
    public interface IEmailService
    {
        void Send(EmailMessage emailMessage);
        List<Infos.EmailMessage> ReceiveEmail(int maxCount = 10);
    }
    internal class EmailService : IEmailService
    {
       
        public void Send(EmailMessage emailMessage){
        }
        public List<Infos.EmailMessage> ReceiveEmail(int maxCount = 10){
            return null;
        }
    }
}
