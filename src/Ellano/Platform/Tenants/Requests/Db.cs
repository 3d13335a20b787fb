/*
 * Request carrying a database id and code; Validate returns a success response with the message
 * "Success" for every input, including zero values.
 */
using System;
using Ellano.Data;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Requests
{
  #region Db

  [Serializable]
  public class Db : BaseRequest, IRequest
  {
    #region Properties

    public Int32 DbId { get; set; }

    public Int32 DbCode { get; set; }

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
