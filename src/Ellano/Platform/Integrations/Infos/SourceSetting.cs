/*
 * Maps source settings rows to objects for the data layer. GetQuery builds the SELECT, which reads
 * each setting's own columns and adds the names of its referenced source, document type and
 * document property through joins. GetDefaultSort orders results by the setting id. Table and
 * column names are plain strings, so they must match the database schema exactly.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;

namespace Ellano.Platform.Integrations.Infos;

/// <summary>
/// Unlike the other records here this one is not marked user based.
/// </summary>
[Serializable]
[Ellano("info_ellano_sourcesettings")]
public class SourceSetting : BaseInfo, IInfo
{

    #region Properties

    /// <summary>
    /// Read from sourcesettingid, the first column GetQuery selects and the column GetDefaultSort
    /// orders by.
    /// </summary>
    public long SourceSettingId { get; set; }

    /// <summary>
    /// Both SourceId and RefSourceId are selected, but only refsourceid is used in the join that
    /// fills SourceName.
    /// </summary>
    public long SourceId { get; set; }

    public string RefGuid { get; set; }
    public string Value { get; set; }

    /// <summary>
    /// Comes from ellano_sources.sourcename, so it names the source that RefSourceId points at, not
    /// the one in SourceId.
    /// </summary>
    public string SourceName { get; set; }

    public long RefSourceId { get; set; }

    public long RefId { get; set; }

    /// <summary>
    /// DocTypeId and DocPropertyId are the join keys that fill DocTypeName and DocPropertyName from
    /// the ellanoforms tables.
    /// </summary>
    public long DocTypeId { get; set; }

    public long DocPropertyId { get; set; }

    public string DocTypeName { get; set; }

    public string DocPropertyName { get; set; }
    #endregion

    #region Enums

    /// <summary>
    /// DocTypeName, DocPropertyName and SourceName listed here come from the joined tables rather
    /// than from the settings table itself.
    /// </summary>
    public enum Property
    {
        SourceSettingId,
        SourceId,
        RefGuid,
        SourceName,
        Value,
        DocTypeName,
        DocPropertyName,
        RefId
    }

    #endregion

    #region Database

    /// <summary>
    /// Returns the same string given in the Ellano attribute on the class.
    /// </summary>
    public string __TableName
    {
        get
        {
            return "info_ellano_sourcesettings";
        }
    }

    public override Select GetQuery()
    {
        // Every column is qualified with its table because the settings table shares sourceid,
        // doctypeid and docpropertyid with the joined tables.
        string[] columns =
        {
            "ellano_sourcesettings.sourcesettingid",
            "ellano_sourcesettings.sourceid",
            "ellano_sources.sourcename",
            "ellano_sourcesettings.refsourceid",
            "ellano_sourcesettings.value",
            "ellano_sourcesettings.refguid",
            "ellano_sourcesettings.refid",
            "ellano_sourcesettings.doctypeid",
            "ellanoforms_doctypes.doctypename",
            "ellano_sourcesettings.docpropertyid",
            "ellanoforms_docproperties.docpropertyname",
            "ellano_sourcesettings.installedappid",
            "ellano_sourcesettings.tenantid",
            "ellano_sourcesettings.versionguid",
            "ellano_sourcesettings.createddate",
            "ellano_sourcesettings.createdby",
            "ellano_sourcesettings.lastupdateddate",
            "ellano_sourcesettings.lastupdatedby",
            "ellano_sourcesettings.latid",
            "ellano_sourcesettings.lngid",
            "ellano_sourcesettings.remoteid",
            "ellano_sourcesettings.ownerid",
            "ellano_sourcesettings.statusid",
            "ellano_sourcesettings.ipaddress",
            "ellano_sourcesettings.deviceid"
        };

        // All three joins are left outer, so a setting is kept even without a matching source, doc
        // type or doc property, and those names come back null.
        var instance = new Select("ellano_sourcesettings")
           .Columns(columns)
           .LeftOuterJoin("ellano_sources",
               Exp.EqColumns("ellano_sourcesettings.refsourceid", "ellano_sources.sourceid"))
           .LeftOuterJoin("ellanoforms_doctypes",
               Exp.EqColumns("ellano_sourcesettings.doctypeid", "ellanoforms_doctypes.doctypeid"))
           .LeftOuterJoin("ellanoforms_docproperties",
               Exp.EqColumns("ellano_sourcesettings.docpropertyid", "ellanoforms_docproperties.docpropertyid"));

        return instance;
    }

    public SortList GetDefaultSort()
    {
        return new SortList { new Sort("sourcesettingid") };
    }

    #endregion
}
