/*
 * Info type for the Ellano_Status source. It declares no properties of its own, and its default
 * sort orders by a StatusName column given as a plain string.
 */
using System;
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Infos
{
  [Serializable]
  public class Status : BaseInfo, IInfo
  {
    public String __TableName
    {
      get { return "Ellano_Status"; }
    }

    public SortList GetDefaultSort()
    {
      SortList defaultSortList = new SortList();
      defaultSortList.Add(new Sort("StatusName", Ellano.Data.Enums.SortOrder.Asc));
      return defaultSortList;
    }
  }
}
