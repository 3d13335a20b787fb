namespace Ellano.Platform.Forms.Providers
{
    /// <summary>
    /// This is the base class from which all custom document action provider implementations must inherit.
    /// </summary>
    public abstract class BaseDocPropertyActionProvider : Ellano.Platform.Managers.BaseManager_Ext
    {
        /// <summary>
        /// Custom document property action providers must derive from this class.
        /// </summary>
        protected BaseDocPropertyActionProvider()
        {
        }
    }
}
