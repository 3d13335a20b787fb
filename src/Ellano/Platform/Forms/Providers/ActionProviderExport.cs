/*
 * Export record that links an action provider to form and form-action unique ids, with an integer
 * index and an active flag.
 */
using Ellano.Platform.Data;
namespace Ellano.Platform.Forms.Providers
{
    public class ActionProviderExport : BaseProvider
    {

        public string Formuniqueid { get; set; }
        public string FormActionUniqueId { get; set; }

        public int ActionProviderIndex { get; set; }

        public bool IsActive { get; set; }
    }
}
