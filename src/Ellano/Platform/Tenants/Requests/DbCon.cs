/*
 * Request describing a database by id, name, ConStr and status. Validate accepts any values and
 * returns a "Success" response even when ConStr is null or empty.
 */
using System;
using Ellano.Data;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Requests
{
  #region DbCon

  [Serializable]
  public class DbCon : BaseRequest, IRequest
  {
    #region Properties

    public Int64 DbId { get; set; }

    public String DbName { get; set; }

    public String ConStr { get; set; }

    public Int32 StatusId { get; set; }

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
