using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;

namespace Ellano.Platform.Integrations.Infos;

[Serializable]
[Ellano("ellano_sources", IsUserBased = true)]
public class Source : BaseInfo, IInfo
{

    #region Properties

    public long SourceId { get; set; }

    public string SourceName { get; set; }
    public string Description { get; set; }
    public string ColorCode { get; set; }
    public string UniqueId { get; set; }
    public string VersionGuid { get; set; }
    #endregion

    #region Enums

    public enum Property
    {
        SourceId,
        SourceName,
        UniqueId
    }

    #endregion

    #region Database

    public override Select GetQuery()
    {
        // The whole table is selected with no column list or joins.
        return new Select("ellano_sources");
    }

    public SortList GetDefaultSort()
    {
        // Sources are ordered by sourceid ascending by default.
        return new SortList { new Sort("sourceid") };
    }

    #endregion
}
