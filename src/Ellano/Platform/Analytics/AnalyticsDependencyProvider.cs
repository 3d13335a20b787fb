/*
 * Maps the four analytics manager interfaces to their concrete classes in the container handed to
 * BuildContainer, so anything resolving IReportManager, IChartManager, IViewerManager or
 * IFilterManager from it receives these implementations.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;

namespace Ellano.Platform.Analytics
{
    internal class AnalyticsDependencyProvider : IDependencyProvider
    {
        #region IDependency Implementations

        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<IReportManager, ReportManager>();
            container.RegisterType<IChartManager, ChartManager>();
            container.RegisterType<IViewerManager, ViewerManager>();
            container.RegisterType<IFilterManager, FilterManager>();
        }

        #endregion IDependency Implementations
    }
}
