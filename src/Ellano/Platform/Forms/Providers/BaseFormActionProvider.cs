/*
 * Abstract base for form action providers. isOptional reports false unless a subclass overrides
 * it.
 */
namespace Ellano.Platform.Forms.Providers
{
    public abstract class BaseFormActionProvider : Ellano.Platform.Managers.BaseManager_Ext
    {
        public virtual bool isOptional
        {
            get { return false; }
        }

        protected BaseFormActionProvider()
        {
        }
    }
}
