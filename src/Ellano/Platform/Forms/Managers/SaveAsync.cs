/*
 * Bundles a boolean flag with a list of DocParameter values, both publicly settable.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Requests;

namespace Ellano.Platform.Forms.Managers;

internal class SaveAsync
{
    public bool IsCreateForm  { get; set; }
    public List<DocParameter> DocParameter { get; set; }
}
