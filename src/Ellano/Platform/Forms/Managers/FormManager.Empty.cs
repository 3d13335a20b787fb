using Ellano.Core.Helpers.Files.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using System.Dynamic;
using System.Web;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
    }
}
