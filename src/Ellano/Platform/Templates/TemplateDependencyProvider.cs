using System.Runtime.CompilerServices;
using Ellano.Dependency;
using Ellano.Platform.Templates.Managers;

namespace Ellano.Platform.Templates
{
    /// <summary>
    /// The Template Dependency provider which conveys DI information 
    /// to the dependency registrar. 
    /// </summary>
    public class TemplateDependencyProvider : IDependencyProvider
    {
        /// <summary>
        /// Builds the container.
        /// </summary>
        /// <param name="container">The container.</param>
        public void BuildContainer(IEllanoContainer container)
        {
            // Maps the manager interface to its concrete type, so any consumer asking the
            // container for ITemplateManager receives a TemplateManager instance.
            container.RegisterType<ITemplateManager, TemplateManager>();
        }
    }
}
