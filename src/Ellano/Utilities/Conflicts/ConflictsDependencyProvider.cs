/*
 * Registers ConflictManager as the implementation resolved for IConflictManager in the given
 * container.
 */
using Ellano.Dependency;
using Ellano.Utilities.Conflicts.Managers;

namespace Ellano.Utilities.Conflicts;

internal class ConflictsDependencyProvider : IDependencyProvider
{
    public void BuildContainer(IEllanoContainer container)
    {
        container.RegisterType<IConflictManager, ConflictManager>();
    }
}
