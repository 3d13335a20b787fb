/*
 * Request model with the same AppKeyId, UniqueId and branch and lob disable flags as the app key
 * read model and entity.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.AppKeys.Requests;

[Serializable]
public class AppKey : BaseRequest, IRequest
{
    public long AppKeyId { get; set; }
    public string UniqueId { get; set; }
    public bool IsDisableBranch { get; set; }
    public bool IsDisableLob { get; set; }

    public ActionResponse Validate(ActionRequest request)
    {
        throw new NotImplementedException();
    }
}
