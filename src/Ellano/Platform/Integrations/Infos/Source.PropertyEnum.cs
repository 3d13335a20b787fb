/*
 * Adds ColorCode and VersionGuid properties, and a Property enum of SourceId, SourceName and
 * UniqueId, to the partial Source info mapped to ellano_sources.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;

namespace Ellano.Platform.Integrations.Infos;

[Ellano("ellano_sources", IsUserBased = true)]
public partial class Source : BaseInfo, IInfo
{
    #region Properties

    public string ColorCode { get; set; }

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

}
