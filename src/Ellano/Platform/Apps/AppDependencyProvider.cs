/*
 * Registers the app, stage, partition and Q&A manager implementations against their interfaces, so
 * anything resolving those interfaces from this container receives these concrete types.
 */
namespace Ellano.Platform.Apps
{
    using Dependency;
    using Managers;

    internal class AppDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IAppManager, AppManager>();
            container.RegisterType<IStageManager, StageManager>();
            container.RegisterType<IPartitionManager, PartitionManager>();
            container.RegisterType<QandA.Managers.IQandAManager, QandA.Managers.QandAManager>();
        }
    }
}
