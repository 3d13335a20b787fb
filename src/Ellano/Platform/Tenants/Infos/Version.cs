/*
 * Info type holding VersionId, read from its view. The default sort is VersionId descending, so
 * the highest id comes first.
 */
using System;
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Infos
{
  #region Version

  /// <summary>
  /// Version row read from vw_EllanoApp_Versions.
  /// </summary>
  [Serializable]
  public class Version : BaseInfo, IInfo
  {
    public enum Property
    {
      /// <summary>
      /// VersionGuid exists only as an enum name; this class has no property of that name.
      /// </summary>
      VersionId, VersionGuid
    }

    public Int64 VersionId { get; set; }

    #region IInfo
    public String __TableName
    {
      get { return "vw_EllanoApp_Versions"; }
    }

    #endregion

    public SortList GetDefaultSort()
    {
      SortList defaultSortList = new SortList();
      defaultSortList.Add(new Sort("VersionId", Ellano.Data.Enums.SortOrder.Desc));
      return defaultSortList;
    }
  }

  #endregion
}
