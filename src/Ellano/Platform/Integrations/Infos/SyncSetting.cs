/*
 * Maps rows of ellano_syncsettings to objects for the data layer, and its Ellano attribute marks
 * it as user based. GetQuery selects each setting's columns under the alias ss and adds the
 * referenced source's name under the alias s. GetDefaultSort orders results by the setting id.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;

namespace Ellano.Platform.Integrations.Infos;

[Serializable]
[Ellano("ellano_syncsettings", IsUserBased = true)]
public class SyncSetting : BaseInfo, IInfo
{

    #region Properties

    public long SyncSettingId { get; set; }

    public long SourceId { get; set; }

    public string RefGuid { get; set; }
    public string Value { get; set; }

    public string SourceName { get; set; }

    /// <summary>
    /// Join key to ellano_sources; SourceId is selected but takes no part in the join.
    /// </summary>
    public long RefSourceId { get; set; }

    public long RefId { get; set; }

    #endregion

    #region Enums

    public enum Property
    {
        SyncSettingId,
        SourceId,
        RefGuid,
        SourceName,
        Value,
        RefId,
        RefSourceId
    }

    #endregion

    #region Database

    /// <summary>
    /// Matches both the table named in the Ellano attribute and the table that GetQuery selects
    /// from.
    /// </summary>
    public string __TableName
    {
        get
        {
            return "ellano_syncsettings";
        }
    }

    public override Select GetQuery()
    {
        // Each entry depends on the aliases ss and s given in the Select and InnerJoin strings
        // below, so renaming either alias means changing every entry.
        string[] columns =
        {
            "ss.syncsettingid",
    "ss.sourceid",
    "s.sourcename",
    "ss.refsourceid",
    "ss.value",
    "ss.refguid",
    "ss.refid",
    "ss.installedappid",
    "ss.tenantid",
    "ss.versionguid",
    "ss.createddate",
    "ss.createdby",
    "ss.lastupdateddate",
    "ss.lastupdatedby",
    "ss.latid",
    "ss.lngid",
    "ss.remoteid",
    "ss.ownerid",
    "ss.statusid",
    "ss.ipaddress",
    "ss.deviceid"
        };

        // The inner join on refsourceid drops sync settings whose referenced source is missing,
        // and SourceName is that source's name.
        return new Select("ellano_syncsettings ss")
            .InnerJoin("ellano_sources s",
                Exp.EqColumns("ss.refsourceid", "s.sourceid"))
            .Columns(columns);
    }

    /// <summary>
    /// Default ordering is by syncsettingid ascending.
    /// </summary>
    public SortList GetDefaultSort()
    {
        return new SortList { new Sort("syncsettingid") };
    }

    #endregion
}
