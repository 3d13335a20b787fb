/*
 * Registers four manager interfaces with the container, each mapped to its concrete class, when
 * the dependency framework calls BuildContainer during setup.
 */
using Ellano.Dependency;
using Ellano.Platform.Common.Managers;

namespace Ellano.Platform.Common
{
    public class CommonDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<ICommonManager, CommonManager>();
            container.RegisterType<ISignupManager, SignupManager>();
            container.RegisterType<IUserManager, UserManager>();
            container.RegisterType<IIndustryManager, IndustryManager>();
        }
    }
}
