/*
 * Registers SeriesManager as the ISeriesManager that CreateSeries.ValidateAsync resolves for its
 * name lookup.
 */
using Ellano.Dependency;
using Ellano.Platform.Series.Managers;

namespace Ellano.Platform.Series
{
    public class SeriesDependencyProvider : IDependencyProvider
    {
        public void BuildContainer(IEllanoContainer container)
        {
            container.RegisterType<ISeriesManager, SeriesManager>();
        }
    }
}
