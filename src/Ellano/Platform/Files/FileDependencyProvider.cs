/*
 * Maps IFileManager to FileManager in the given container, so requests for IFileManager resolve to
 * FileManager.
 */
using Ellano.Dependency;
using Ellano.Platform.Files.Managers;

namespace Ellano.Platform.Files;

internal class FileDependencyProvider : IDependencyProvider
{
    public void BuildContainer(IEllanoContainer container)
    {
        container.RegisterType<IFileManager, FileManager>();
    }
}
