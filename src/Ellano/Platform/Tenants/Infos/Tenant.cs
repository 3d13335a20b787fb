/*
 * Holds one tenant row read from ellano_tenants, with profile, contact, address, industry, GPS and
 * app settings as plain properties. GetDefaultSort returns a fresh list that orders tenants by
 * TenantName, ascending. The Property enum lists eight names for filters.
 */
using System;
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Infos
{
  #region Tenant

  /// <summary>
  /// Tenant row from the ellano_tenants table.
  /// </summary>
  [Serializable]
  public class Tenant : BaseInfo, IInfo
  {
    #region Properties

    /// <summary>
    /// TenantId is listed here, yet the class declares no TenantId property of its own.
    /// </summary>
    public enum Property
    {
      /// <summary>
      /// This enum names DateFormat and TimeFormat, while the table also has DateFormatId and
      /// TimeFormatId; check which columns a filter means.
      /// </summary>
      TenantId, TenantName, ParentId, TimezoneOffset, DateFormat, TimeFormat, CmsUrl, MaxSessionsPerUser
    }

    public Int64 ContactId { get; set; }

    public String LogoUrl { get; set; }

    public String Notes { get; set; }

    public Int64 ParentId { get; set; }

    public String DefaultLanguage { get; set; }

    /// <summary>
    /// TimezoneOffset and the later TimeZone field are separate Int32 values and are not tied to
    /// each other here.
    /// </summary>
    public Int32 TimezoneOffset { get; set; }

    public Int32 DateFormatId { get; set; }

    public Int32 TimeFormatId { get; set; }

    public String CmsUrl { get; set; }

    public String ShortCode { get; set; }

    /// <summary>
    /// Distance, TimeInterval and IntervalType share their names and types with the GPS fields of
    /// the Setting info and the GpsSetting request.
    /// </summary>
    public Int32 Distance { get; set; }

    public Int32 TimeInterval { get; set; }

    public Int32 IntervalType { get; set; }

    public String Username { get; set; }

    public String Password { get; set; }

    public String OwnerName { get; set; }

    public String EmailAddress { get; set; }

    public String LandlineNumber { get; set; }

    public String AddressName { get; set; }

    public String Addressline1 { get; set; }

    public String Addressline2 { get; set; }

    public Int32 CityId { get; set; }

    public String ZipCode { get; set; }

    /// <summary>
    /// Stored as Int32 here, whereas the request types use the DateFormat enum.
    /// </summary>
    public Int32 DateFormat { get; set; }

    /// <summary>
    /// An Int32 like DateFormat, whereas the request uses the TimeFormat enum. TimeFormatId is a
    /// separate field.
    /// </summary>
    public Int32 TimeFormat { get; set; }

    public Int32 TimeZone { get; set; }

    public Int64 LobId { get; set; }

    public Int64 IndustryId { get; set; }

    public Boolean IsDirectTenant { get; set; }

    public String LobName { get; set; }

    public String IndustryKey { get; set; }

    public String IndustryName { get; set; }

    public String AdminAuthToken { get; set; }

    public Int64 SignupId { get; set; }

    public Int64 IndustryTenantId { get; set; }

    public String TenantName { get; set; }

    public Boolean IsConfigured { get; set; }

    public Boolean IsLoggedIn { get; set; }

    public Boolean IsChatAppEnabled { get; set; }

    public String AppUrl { get; set; }

    public String AssetUrl { get; set; }

    /// <summary>
    /// Ellano cluster code
    /// </summary>
    public String ClusterCode { get; set; }
    public int MaxSessionsPerUser { get; set; }

    public String DIN { get; set; }

    #endregion

    #region IInfo

    public String __TableName
    {
      get { return "ellano_tenants"; }
    }

    #endregion

    #region other methods


    /// <summary>
    /// Default ordering is by TenantName, ascending.
    /// </summary>
    public SortList GetDefaultSort()
    {
      // A new list is built on each call, so a caller can add sorts to it without changing the
      // defaults that later calls return.
      SortList defaultSortList = new SortList();
      // TenantName matches both the property and the Property enum member of the same name.
      defaultSortList.Add(new Sort("TenantName", Ellano.Data.Enums.SortOrder.Asc));
      return defaultSortList;
    }
    #endregion

  }

  #endregion
}
