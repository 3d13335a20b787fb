/*
 * Info type with an integer id and a name read from its view, ordered by TenureTypeName ascending.
 * The sort column is a plain string, so renaming the property does not update it.
 */
using System;
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Infos
{
  #region TenureType

  /// <summary>
  /// Row read from the view vw_EllanoApp_TenureTypes. A view is read-only.
  /// </summary>
  [Serializable]
  public class TenureType : BaseInfo, IInfo
  {
    public Int32 TenureTypeId { get; set; }
    public String TenureTypeName { get; set; }

    #region IInfo

    public String __TableName
    {
      get { return "vw_EllanoApp_TenureTypes"; }
    }

    #endregion

    public SortList GetDefaultSort()
    {
      SortList defaultSortList = new SortList();
      defaultSortList.Add(new Sort("TenureTypeName", Ellano.Data.Enums.SortOrder.Asc));
      return defaultSortList;
    }
  }

  #endregion
}
