/*
 * Registers CallManager with the dependency container under its own type, so resolving CallManager
 * yields a CallManager.
 */
using Ellano.Dependency;
using Ellano.Platform.Communications.Managers;

namespace Ellano.Platform.Communications.Calls
{
    class CallsDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<CallManager, CallManager>();
        }
    }
}
