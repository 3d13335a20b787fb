/*
 * Request carrying a single Query string; its Validate throws NotSupportedException, so callers
 * must not validate it.
 */
using System;
using Ellano.Data;
using Ellano.Platform.Data;

namespace Ellano.Platform.Requests
{
  #region BulkQuery

  public class BulkQuery : BaseRequest, IRequest
  {
    public ActionResponse Validate(ActionRequest request)
    {
      throw new NotSupportedException();
    }

    public String Query { get; set; }
  }

  #endregion
}
