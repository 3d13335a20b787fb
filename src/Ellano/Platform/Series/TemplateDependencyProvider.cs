/*
 * Maps the template manager interface to TemplateManager in the shared container when the
 * container is built.
 */
using Ellano.Dependency;
using Ellano.Platform.Templates.Managers;

namespace Ellano.Platform.Series
{
    public class TemplateDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<ITemplateManager, TemplateManager>();
        }
    }
}
