/*
 * Registers ReminderManager as the implementation the container resolves for IReminderManager.
 */
using Ellano.Dependency;
using Ellano.Platform.Reminders.Managers;

namespace Ellano.Platform.Reminders
{
    public class ReminderDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IReminderManager, ReminderManager>();
        }
    }
}
