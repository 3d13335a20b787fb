/*
 * Maps the rule, audit and device manager interfaces to their concrete classes in the container,
 * so that resolving any of these interfaces yields these types.
 */
using Ellano.Dependency;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Managers;
namespace Ellano.Platform.Automation
{
    class AutomationDependecyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IRuleManager, RuleManager>();
            container.RegisterType<IAuditManager, AuditManager>();
            container.RegisterType<IDeviceManager, DeviceManager>();
        }
    }

}
