/*
 * Reads workflows from the ellano_workflows table through a fixed column list and orders them by
 * WorkFlowName ascending by default.
 */
using System.ComponentModel.DataAnnotations;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Infos;

/// <summary>
/// Read model for a workflow. StageIds has no column in GetQuery and stays empty.
/// </summary>
public class WorkFlow : BaseInfo, IInfo
{
    public long WorkFlowId { get; set; }
    public string WorkFlowName { get; set; }
    public string Description { get; set; }
    public string ShortCode { get; set; }
    public long InstalledAppId { get; set; }
    public string StageIds { get; set; }
    public bool IsActive { get; set; }
    public bool IsDeleted { get; set; }
    public bool IsPublic { get; set; }

    public string __TableName
    {
        get
        {
            return "vw_Ellano_WorkFlowLobs";
        }
    }

    public override Select GetQuery()
    {
        // The list also selects columns that have no property on this class, such as statusid,
        // versionguid, latid, lngid, ownerid, tenantid and the created and updated fields; a new
        // property must be added here to be selected.
        string[] columns = new string[] { "ellano_workflows.workflowid", "ellano_workflows.workflowname", "ellano_workflows.description", "ellano_workflows.shortcode", "ellano_workflows.installedappid", "ellano_workflows.isactive", "ellano_workflows.isdeleted", "ellano_workflows.ispublic", "ellano_workflows.statusid", "ellano_workflows.versionguid", "ellano_workflows.createddate", "ellano_workflows.createdby", "ellano_workflows.lastupdateddate", "ellano_workflows.lastupdatedby", "ellano_workflows.latid", "ellano_workflows.lngid", "ellano_workflows.sourceid", "ellano_workflows.ownerid", "ellano_workflows.remoteid", "ellano_workflows.tenantid" };
        return new Select("ellano_workflows").Columns(columns);
    }

    /// <summary>
    /// Sorts by WorkFlowName, one of the selected columns, in ascending order.
    /// </summary>
    public SortList GetDefaultSort()
    {
        SortList list = new SortList();
        list.Add(new Ellano.Data.Sorting.Sort("WorkFlowName", Ellano.Data.Enums.SortOrder.Ascending));
        return list;
    }
    /// <summary>
    /// TenantId and LobId are listed here without a matching property; GetQuery selects tenantid
    /// but has no lobid column.
    /// </summary>
    public enum Property
    {
        WorkFlowId,
        WorkFlowName,
        Description,
        ShortCode,
        StageIds,
        TenantId,
        InstalledAppId,
        LobId
    }
}
