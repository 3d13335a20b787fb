using System.Linq;

namespace Ellano.Platform.Forms.Providers
{
    /// <summary>
    /// This is the base class from which all custom scan action provider implementations must inherit.
    /// </summary>
    public abstract class BaseScanActionProvider : Ellano.Platform.Managers.BaseManager_Ext
    {
        /// <summary>
        /// Custom scan action providers must derive from this class.
        /// </summary>
        protected BaseScanActionProvider()
        {
        }
    }
}
