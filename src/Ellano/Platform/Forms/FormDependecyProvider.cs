/*
 * Registers the form-area managers against their interfaces in the container, along with a named
 * binding for the file provider.
 */
using Ellano.Dependency;
using Ellano.Platform.Files.Providers;
using Ellano.Platform.Forms.Managers;

namespace Ellano.Platform.Forms
{
    internal class FormDependecyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IFormManager, FormManager>();
            container.RegisterType<IFollowerManager, FollowerManager>();
            container.RegisterType<IDocTypeManager, DocTypeManager>();
            container.RegisterType<ITagManager, TagManager>();

            // The name "DefaultFileProvider" keys this binding, so code can request this provider
            // by that name.
            container.RegisterType<IFileProvider, DefaultFileProvider>("DefaultFileProvider");
        }
    }
}
