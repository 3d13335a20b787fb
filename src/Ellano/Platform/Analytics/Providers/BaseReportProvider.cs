using Ellano.Platform.Keys;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Analytics.Providers
{
    
   
    /// <summary>
    /// Abstract class for all the report providers.
    /// </summary>
    public abstract class BaseReportProvider : BaseManager
    {
        /// <summary>
        /// Gets unique key of the report.
        /// </summary>
        public virtual UniqueKey AppUniqueKey
        {
            // The base returns null. A caller must allow for a provider that does not override
            // this key.
            get { return null; }
        }
    }
}
