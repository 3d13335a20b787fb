/*
 * Registers DataListManager and DataApiManager as the implementations of IDataListManager and
 * IDataApiManager in the container handed to BuildContainer.
 */
using Ellano.Dependency;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Providers.WidgetProviders;

namespace Ellano.Platform.DataSources
{
    internal class DataSourceDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IDataListManager, DataListManager>();
            container.RegisterType<IDataApiManager, DataApiManager>();
        }
    }
}
