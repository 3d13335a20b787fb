/*
 * Base class for platform managers that adds an in-app notification helper on top of BaseManager.
 * NotifyUserAsync builds an immediate Reminder addressed to the user in the given request's
 * identity. It then passes the Reminder to the reminder manager resolved from DependencyConfig.
 */
#region Using
using System;
using System.Threading.Tasks;
using Ellano;
using Ellano.Platform.Data;
using Ellano.Platform.Scheduler.Abstractions;
using Ellano.Platform.Scheduler.Infos;
using Ellano.Platform.Scheduler.Managers;
using Ellano.Helpers;
using Ellano.Utilities.Logging;

using Ellano.Platform.Portals.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Search.Managers;
using static Ellano.Platform.Scheduler.Abstractions.Constants;
using Ellano.Platform.Scheduler.Requests;
using Ellano.Platform.Search.Helpers;
using Newtonsoft.Json;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Configuration;
using System.Net.Mail;
using Ellano.Dependency;
using Ellano.Platform.Managers;
using Microsoft.CodeAnalysis;
#endregion

namespace Ellano.Platform.Managers
{
    public class BasePlatformManager : BaseManager
    {
        #region Constructors
        public BasePlatformManager() : base()
        {
        }

        #endregion
        /// <summary>
        /// Subject and Message go into the reminder as given. The recipient's EllanoId and UserId
        /// come from arequest.Identity, so arequest and its Identity must be non-null.
        /// </summary>
        protected async Task NotifyUserAsync(ActionRequest arequest, string Subject, string Message)
        {
            // The reminder manager is resolved again on each call rather than held in a field.
            var remindermanager = DependencyConfig.Resolve<IReminderManager>();
            
            Reminder reminderObj = new Reminder
            {
                Subject = Subject,
                Message = Message,
                ToEllanoId = arequest.Identity.EllanoId,
                ToUserId = arequest.Identity.UserId,
                /* FromEllanoId keep it null so that we don't have any email delivery and just in-app notification */
                /* FromUserId keep it 0 so that we don't have any email delivery and just in-app notification */
                ReminderStatusId = 1, // Active Status
                RefGuid = "",
                ReminderTypeId = 6, // Immediate Instance
                ReminderDate = DateTime.Now
            };
            // The original request is passed along, so the reminder is sent under the caller's
            // identity.
            await remindermanager.SendReminderAsync(arequest,reminderObj);
        }
    }
}
