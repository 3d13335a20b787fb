/*
 * Binds the reminder manager interfaces to their implementations in the container passed to
 * BuildContainer.
 */
using Ellano.Dependency;
using Ellano.Platform.Reminders.Managers;

namespace Ellano.Platform.Communications
{
    class CommunicationsDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            // The full name pins the InstantReminderManager from the Communications reminders
            // namespace rather than any same-named type the using could bring in.
            container.RegisterType<IInstantReminderManager, Ellano.Platform.Communications.Reminders.Managers.InstantReminderManager>();
            container.RegisterType<IReminderManager, ReminderManager>();
        }
    }
}
