/*
 * Request with three integer fields, Distance, TimeInterval and IntervalType, matching three
 * fields on the Setting and Tenant types by name; Validate always answers with a "Success"
 * response.
 */
using System;
using Ellano.Data;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Requests
{
  #region GpsSetting

  [Serializable]
  public class GpsSetting : BaseRequest, IRequest
  {
    #region Properties

    public Int32 Distance { get; set; }

    public Int32 TimeInterval { get; set; }

    public Int32 IntervalType { get; set; }

    #endregion

    #region IRequest

    public ActionResponse Validate(ActionRequest request)
    {
      return ActionResponse.CreateSuccessResponse("Success");
    }

    #endregion

  }

  #endregion
}
