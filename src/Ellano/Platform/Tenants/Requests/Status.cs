/*
 * Request holding a status id and name; Validate throws NotSupportedException, so this type cannot
 * go through validation.
 */
using System;
using Ellano.Data;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Requests
{
  #region Status

  [Serializable]
  public class Status : BaseRequest, IRequest
  {
    #region Properties

    public Int32 StatusId { get; set; }

    public String StatusName { get; set; }

    #endregion

    #region IRequest

    public ActionResponse Validate(ActionRequest request)
    {
      throw new NotSupportedException();
    }

    #endregion
  }

  #endregion
}
