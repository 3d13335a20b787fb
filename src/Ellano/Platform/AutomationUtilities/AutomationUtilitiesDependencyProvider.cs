/*
 * Maps IAutomationProgressManager to AutomationProgressManager in the container, so resolving that
 * interface yields this implementation.
 */
using Ellano.Dependency;
using Ellano.Platform.AutomationUtilities.Managers;

namespace Ellano.Platform.AutomationUtilities;

internal class AutomationUtilitiesDependencyProvider : IDependencyProvider
{
    public void BuildContainer(IEllanoContainer container)
    {
        container.RegisterType<IAutomationProgressManager, AutomationProgressManager>();
    }
}
