using System;
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Tenants.Infos;

namespace Ellano.Platform.Tenants.Requests
{
  #region Setting 

  /// <summary>
  /// Setting Tenant Setting
  /// </summary>
  [Serializable]
  public class Setting : BaseRequest, IRequest
  {
    /// <summary>
    /// Setting Id
    /// </summary>
    public Int64 SettingId { get; set; }

    /// <summary>
    /// Setting Name
    /// </summary>
    public String SettingName { get; set; }

    /// <summary>
    /// Setting Value
    /// </summary>
    public String SettingValue { get; set; }

    /// <summary>
    /// CultureCodeId
    /// </summary>
    public Int32 CultureCodeId { get; set; }

    /// <summary>
    /// RefGuid
    /// </summary>
    public String RefGuid { get; set; }

    /// <summary>
    /// BranchId
    /// </summary>
    public Int64 BranchId { get; set; }
    /// <summary>
    /// Not described above; it is carried as given and never checked here.
    /// </summary>
    public String UpdateGuid { get; set; }
    public Int64 BranchSettingId { get; set; }

    /// <summary>
    /// Setting Value
    /// </summary>
    public List<Platform.Tenants.Infos.Setting> SettingValues { get; set; }

    /// <summary>
    /// This method is used to do request validation
    /// </summary>
    /// <param name="request">This contains objects needed to validate request</param>
    /// <returns></returns>
    public ActionResponse Validate(ActionRequest request)
    {
      // Returns null rather than a response, so callers must handle a null result.
      return null;
    }
  }

  #endregion Setting
}
