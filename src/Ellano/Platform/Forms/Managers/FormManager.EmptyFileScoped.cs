using Ellano.Platform.Managers;

namespace Ellano.Platform.Forms.Managers;

internal partial class FormManager : BaseManager, IFormManager
{
}
