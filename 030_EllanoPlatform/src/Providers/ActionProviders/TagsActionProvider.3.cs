using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.ActionProviders
{
    public partial class TagsActionProvider : BaseFormActionProvider, IFormActionProvider
    {
    }
}
