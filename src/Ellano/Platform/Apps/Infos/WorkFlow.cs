using System.ComponentModel.DataAnnotations;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Infos;

/// <summary>
/// Read model for a workflow. Its property names do not line up with the columns selected by
/// GetQuery, so changes to either side need checking against how rows are mapped.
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
            // This view name differs from the table that GetQuery selects from.
            return "vw_Ellano_WorkFlowLobs";
        }
    }

    public override Select GetQuery()
    {
        // The appkeys uniqueid column is aliased to appkeyname so it reaches callers under that
        // name.
        string[] columns = new string[] { "ellano_stagestatus.stagestatusid", "ellano_stagestatus.stagestatusname", "ellano_stagestatus.refstatusid", "ellano_stagestatus.appkeyid", "ellano_appkeys.uniqueid AS appkeyname", "ellano_stagestatus.issystemgenerated", "ellano_stagestatus.statusid", "ellano_stagestatus.versionguid", "ellano_stagestatus.createddate", "ellano_stagestatus.createdby", "ellano_stagestatus.lastupdateddate", "ellano_stagestatus.lastupdatedby", "ellano_stagestatus.latid", "ellano_stagestatus.lngid", "ellano_stagestatus.sourceid", "ellano_stagestatus.ownerid", "ellano_stagestatus.remoteid", "ellano_stagestatus.tenantid" };
        // Inner join, so stage status rows without a matching app key row are left out.
        return new Select("ellano_stagestatus").Columns(columns).InnerJoin("ellano_appkeys", Ellano.Data.Expressions.Exp.EqColumns("ellano_stagestatus.appkeyid", "ellano_appkeys.appkeyid"));
    }

    public SortList GetDefaultSort()
    {
        SortList list = new SortList();
        // Default ordering is by workflow name, ascending.
        list.Add(new Ellano.Data.Sorting.Sort("WorkFlowName", Ellano.Data.Enums.SortOrder.Ascending));
        return list;
    }
    /// <summary>
    /// Includes TenantId and LobId, which have no matching property on this class.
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
