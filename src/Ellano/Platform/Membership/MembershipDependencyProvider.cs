/*
 * Maps the identity and membership manager interfaces to their concrete classes in the container,
 * so resolving either interface yields that class.
 */
using Ellano.Dependency;
using Ellano.Platform.Membership.Managers;

namespace Ellano.Platform.Membership
{
    public class MembershipDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IIdentityManager, IdentityManager>();
            container.RegisterType<IMembershipManager, MembershipManager>();
        }
    }
}
