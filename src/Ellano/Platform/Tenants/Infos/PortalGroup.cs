/*
 * Info type describing a portal group row. __TableName names the source view, and GetDefaultSort
 * returns a new list that orders by PortalGroupName ascending. Nothing is cached, so callers can
 * change the returned list freely.
 */
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Tenants.Infos
{
  /// <summary>
  /// Portal group row read from the view vw_EllanoCrm_PortalGroupInfo.
  /// </summary>
  public class PortalGroup : BaseInfo, IInfo
  {
    #region Info Implement

    public enum Property
    {
      /// <summary>
      /// Column names come from this enum through ToString, as GetDefaultSort does, so renaming a
      /// member changes the column string sent for sorting.
      /// </summary>
      PortalGroupId, PortalGroupName, Providerkey, TenantId, SeriesGroupId, CreatedBy, CreatedDate, LastUpdatedBy, LastUpdatedDate, StatusId
      , ParentId, Description, SystemGenerated, SeriesGroupName, ShortCode
    }



    public long PortalGroupId { get; set; }
    public string PortalGroupName { get; set; }
    public string ParentGroupName { get; set; }
    public int AppkeyId { get; set; }
    public long SeriesId { get; set; }
    public string SeriesName { get; set; }
    public long ParentId { get; set; }
    public string Description { get; set; }
    public bool SystemGenerated { get; set; }
    public decimal LatId { get; set; }
    public decimal LngId { get; set; }
    public string ShortCode { get; set; }
    public string __TableName
    {
      get { return "vw_EllanoCrm_PortalGroupInfo"; }
    }

    #endregion

    public SortList GetDefaultSort()
    {
      SortList defaultSortList = new SortList();
      // PortalGroup.Property.PortalGroupName.ToString() yields "PortalGroupName", the column
      // sorted on.
      defaultSortList.Add(new Sort(PortalGroup.Property.PortalGroupName.ToString(), Ellano.Data.Enums.SortOrder.Asc));
      return defaultSortList;
    }


  }
}
