/*
 * Info type mapped to the _Db source with one integer column, DbCode. Its default sort orders rows
 * by DbCode ascending, and each call builds a fresh SortList.
 */
using System;
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Infos
{
  #region Db

  [Serializable]
  public class Db : BaseInfo, IInfo
  {
    #region Properties

    public enum Property
    {
      DbCode
    }

    public Int32 DbCode { get; set; }

    #endregion

    #region IInfo

    public String __TableName
    {
      get { return "_Db"; }
    }

    #endregion

    public SortList GetDefaultSort()
    {
      SortList defaultSortList = new SortList();
      defaultSortList.Add(new Sort("DbCode", Ellano.Data.Enums.SortOrder.Asc));
      return defaultSortList;
    }
  }

  #endregion
}
