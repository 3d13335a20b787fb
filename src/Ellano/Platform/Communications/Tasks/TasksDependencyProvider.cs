/*
 * Registers TaskManager as the ITaskManager implementation that the task automation provider
 * resolves before saving tasks.
 */
namespace Ellano.Platform.Communications.Tasks;

class TasksDependencyProvider : Ellano.Dependency.IDependencyProvider
{
    public void BuildContainer(Ellano.Dependency.IEllanoContainer container)
    {
        container.RegisterType<Ellano.Platform.Communications.Managers.ITaskManager, Ellano.Platform.Communications.Managers.TaskManager>();
    }
}
