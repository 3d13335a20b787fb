/*
 * Info type for a setting row with name, value, culture, reference and branch fields, plus three
 * integer fields: Distance, TimeInterval and IntervalType. The default sort is by SettingName
 * ascending and is built fresh on each call.
 */
using System;
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Infos
{
  #region Setting

  /// <summary>
  /// Setting row read from ellano_settings, ordered by name by default.
  /// </summary>
  [Serializable]
  public class Setting : BaseInfo, IInfo
  {
    #region Properties

    /// <summary>
    /// The enum names six of the nine properties; Distance, TimeInterval and IntervalType have no
    /// member here.
    /// </summary>
    public enum Property
    {
      SettingId, SettingName, SettingValue, CultureCodeId, RefGuid, BranchId
    }

    public Int64 SettingId { get; set; }

    public String SettingName { get; set; }

    public String SettingValue { get; set; }

    public Int32 CultureCodeId { get; set; }

    public String RefGuid { get; set; }

    public Int32 Distance { get; set; }

    public Int32 TimeInterval { get; set; }

    public Int32 IntervalType { get; set; }

    public Int64 BranchId { get; set; }

    #endregion

    #region IInfo

    public String __TableName
    {
      get { return "ellano_settings"; }
    }

    #endregion

    public SortList GetDefaultSort()
    {
      SortList defaultSortList = new SortList();
      defaultSortList.Add(new Sort("SettingName", Ellano.Data.Enums.SortOrder.Asc));
      return defaultSortList;
    }
  }

  #endregion
}
