/*
 * Text-editor field provider that overrides only saving, passing the request, raw settings JSON
 * and the three ids straight to the form manager and returning its response unchanged.
 */
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    public class TextEditorFormProperty : FormProperty
    {
        /// <summary>
        /// All save work is handed to the form manager.
        /// </summary>
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            return await _formManager.TextEditorFormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }
    }
}
