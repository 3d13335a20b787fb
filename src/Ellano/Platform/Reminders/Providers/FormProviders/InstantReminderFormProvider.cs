/*
 * Defines the "Create Instant" form, which the app's CreateReminder setting opens by its key. It
 * points the client at a script file and names the JavaScript object that implements the form.
 * Sections comes from _GetSections, which returns null, so no sections are built on the server.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders;


namespace Ellano.Platform.Reminders.Providers.FormProviders
{
	public class InstantReminderFormProvider : IForm
	{
		public string Assembly
		{
			get
			{
				return "Ellano.Platform.Reminders.Providers.FormProviders.InstantReminderFormProvider,Ellano.Platform.Communications";
			}
		}

		public string FormName
		{
			get
			{
				return "Create Instant";
			}
		}
	   
		public UniqueKey UniqueKey
		{
			get { return Resources.Forms.CreateInstantReminder; }
		}
		public string DocTypeUniqueKey
		{
			// Holds a type name as a plain string, not a UniqueKey, so it is not checked against
			// any type when the code is compiled.
			get { return "Ellano.Platform.Communications.Entities.InstantReminderEntity"; }
		}

		public string DefaultJsUrl
		{
			get
			{
				return "platform/communications/components/reminders/instantreminder.js";
			}
		}
		public string FormJsVariableName
		{
			get
            {
                return "Ellano.Platform.Communications.Components.InstantReminder";
            }
		}

		public List<Section> Sections
		{
			get { return _GetSections(); } 
		}

		private List<Section> _GetSections()
		{
			return null;
		}
	}
}
