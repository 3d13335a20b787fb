/*
 * Supplies the portability module's service registrations to a dependency container through the
 * IDependencyProvider contract.
 */
using Ellano.Dependency;
using Ellano.Platform.Portability.Managers;


namespace Ellano.Platform.Portability
{
	internal class PortabilityDependencyProvider : IDependencyProvider
	{
		/// <summary>
		/// Register all services
		/// </summary>
		public void BuildContainer(IEllanoContainer container)
		{
			// Resolving IPortabilityManager yields PortabilityManager; this is the provider's only
			// registration.
			container.RegisterType<IPortabilityManager, PortabilityManager>();
		}

	}
}
