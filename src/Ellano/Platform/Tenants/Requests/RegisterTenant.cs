/*
 * Request carrying the data for a new tenant: name, language, time zone offset, date and time
 * formats, contact details, Spoc, and industry and Lob ids and names. Validate returns a "Success"
 * response without reading any field, so a request with an empty TenantName or zero ids passes.
 */
using System;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.Tenants.Requests
{
  #region RegisterTenant

  /// <summary>
  /// Tenant Management. 
  /// </summary>
  [Serializable]
  public class RegisterTenant : BaseRequest, IRequest
  {
    public Int64 TenantId { get; set; }

    public String TenantName { get; set; }

    public String DefaultLanguage { get; set; }

    public Int32 TimezoneOffset { get; set; }

    public DateFormat DateFormat { get; set; }

    public TimeFormat TimeFormat { get; set; }

    public Int64 ContactId { get; set; }

    public String LandlineNumber { get; set; }

    public String EmailAddress { get; set; }

    public String ShortCode { get; set; }

    public String SpocName { get; set; }

    public Int64 IndustryId { get; set; }

    public Int64 LobId { get; set; }

    public String LobName { get; set; }

    /// <summary>
    /// UserId is held as a string here, while the other ids are Int64.
    /// </summary>
    public String UserId { get; set; }

    public String IndustryKey { get; set; }

    public String IndustryName { get; set; }

    public Int64 ParentId { get; set; }

    public Int64 IndustryTenantId { get; set; }

    public ActionResponse Validate(ActionRequest request)
    {
      return ActionResponse.CreateSuccessResponse("Success");
    }
  }

  #endregion
}
