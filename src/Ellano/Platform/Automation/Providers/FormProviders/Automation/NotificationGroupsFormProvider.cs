/*
 * Describes the notification-group creation form to the forms framework. Its fixed members name
 * the form, give its Forms.CreateNotificationGroup key, and tie it to NotificationGroupEntity as
 * the document type. They also give the script path and the dotted JavaScript component name used
 * on the client.
 */
using System.Collections.Generic;
using Ellano.Platform.Automation.Resources;

namespace Ellano.Platform.Automation.Providers.FormProviders.Automation
{
    public class NotificationGroupsFormProvider : Forms.Providers.IForm
    {
        /// <summary>
        /// An assembly-qualified type name: the full type name, a comma, then the assembly name,
        /// with no space between them.
        /// </summary>
        public string Assembly => @"Ellano.Platform.Automation.Providers.FormProviders.Automation.NotificationGroupsFormProvider,Ellano.Platform.Automation";

        public string FormName => "Create NotificationGroup";

        public Keys.UniqueKey UniqueKey => Resources.Forms.CreateNotificationGroup;

        /// <summary>
        /// The document type is named by the entity's full type name as a string, so renaming that
        /// entity class means updating this string as well.
        /// </summary>
        public string DocTypeUniqueKey => "Ellano.Platform.Automation.Entities.NotificationGroupEntity";

        public string DefaultJsUrl => "platform/automation/components/rulebuilder/notificationgroup.js";

        public string FormJsVariableName => "Ellano.Platform.Automation.Components.NotificationGroup";

        public List<Forms.Providers.Section> Sections
        {
            get
            {
                return _GetSections();
            }
        }

        private List<Forms.Providers.Section> _GetSections()
        {
            return null;
        }
    }
}
