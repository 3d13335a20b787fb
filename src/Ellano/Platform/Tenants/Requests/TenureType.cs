/*
 * Request holding a tenure type id and name, mirroring the info type; Validate throws
 * NotSupportedException instead of returning a response.
 */
using System;
using Ellano.Data;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Requests
{
  #region TenureType

  [Serializable]
  public class TenureType : BaseRequest, IRequest
  {
    #region Properties

    public Int32 TenureTypeId { get; set; }
    public String TenureTypeName { get; set; }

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
