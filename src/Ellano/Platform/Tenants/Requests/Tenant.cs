/*
 * Request carrying a tenant's full profile: identity, parent, language and formats, contact
 * details, app and asset URLs, three integer interval settings, and flags for configuration, login
 * and chat. Validate returns a "Success" response whatever the values, so zero ids and null
 * strings pass.
 */
using System;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.Tenants.Requests
{
  #region Tenant

  [Serializable]
  public class Tenant : BaseRequest, IRequest
  {
    #region Properties

    public Int64 TenantId { get; set; }

    public String TenantName { get; set; }

    public Int64 ParentId { get; set; }

    public String DefaultLanguage { get; set; }

    public Int32 TimezoneOffset { get; set; }

    public DateFormat DateFormat { get; set; }

    public TimeFormat TimeFormat { get; set; }

    public String CmsUrl { get; set; }

    public String PhoneNumber { get; set; }

    public String EmailAddress { get; set; }

    public String ShortCode { get; set; }

    public String EllanoId { get; set; }

    public Int64 SignupId { get; set; }

    public String ContactGroup { get; set; }

    /// <summary>
    /// Distance, TimeInterval and IntervalType match the GpsSetting request fields by name and
    /// type.
    /// </summary>
    public Int32 Distance { get; set; }

    public Int32 TimeInterval { get; set; }

    public Int32 IntervalType { get; set; }

    public Boolean IsConfigured { get; set; }

    public Boolean IsLoggedIn { get; set; }

    public String AppUrl { get; set; }

    public String AssetUrl { get; set; }

    public Boolean IsChatAppEnabled { get; set; }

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
