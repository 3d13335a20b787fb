/*
 * Describes two data lists over sources. Source lists each source together with the name of the
 * contact who created it. SourceSettings lists setting rows together with the names of the source,
 * document type and document property they point at. Each class is a fixed set of
 * expression-bodied properties with no state, so every read builds a new value and the order of
 * reads does not matter. Unlike the other lists, both sort on their id column rather than on a
 * date.
 */
using System.Linq;
using System.Collections.Generic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Integrations.Resources;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Integrations.Providers.DataListProviders
{
    public class SourceDataListProvider : BaseDataListProvider, IDataListProvider
    {
        /// <summary>
        /// This package string uses the namespace this class is declared in,
        /// so it matches the class's actual full name.
        /// </summary>
        public Package ClassPackage => new Package("Ellano.Platform.Integrations.Providers.DataListProviders.SourceDataListProvider, Ellano.Platform.Integrations");
        public string DataListName => "Source";
        /// <summary>
        /// The inner join on contacts means a source appears only if its createdby matches a
        /// contactid. A source whose creator has no contact row is left out of the list entirely.
        /// createdbyname is that contact's name.
        /// </summary>
        public string QueryString => @"select ellano_sources.sourceid,ellano_sources.sourcename,ellano_sources.description,ellano_sources.createddate,ellano_sources.lastupdateddate,ellano_sources.lastupdatedby,ellano_sources.statusid,ellano_sources.createdby,galmeliocrm_contacts.contactname as createdbyname from ellano_sources inner join galmeliocrm_contacts on galmeliocrm_contacts.contactid=ellano_sources.createdby";
        public QueryType QueryType => QueryType.Query;
        public UniqueKey UniqueKey => DataLists.Sources;

        public DataListType DataListType => DataListType.Platform;
        public string SearchColumns => "SourceName";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "SourceId";
        public string Parameters => null;
        public bool IsStoredProcedure => false;

        /// <summary>
        /// Built anew on every read. ColumnName carries a table prefix because two tables are
        /// joined. The createdbyname entry reads galmeliocrm_contacts.contactname, so it comes from
        /// the joined contact rather than from ellano_sources.
        /// </summary>
        public List<DataListColumn> DataListColumns => new List<DataListColumn>()
        {
            new DataListColumn{ ColumnName = "ellano_sources.sourcename", AliasName="sourcename", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellano_sources.sourceid", AliasName="sourceid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellano_sources.description", AliasName="description", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellano_sources.createddate", AliasName="createddate", DataTypeId=7},
            new DataListColumn{ ColumnName = "ellano_sources.createdby", AliasName="createdby", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellano_sources.lastupdateddate", AliasName="lastupdateddate", DataTypeId=7},
            new DataListColumn{ ColumnName = "ellano_sources.lastupdatedby", AliasName="lastupdatedby", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellano_sources.statusid", AliasName="statusid", DataTypeId=3},
            new DataListColumn{ ColumnName = "galmeliocrm_contacts.contactname", AliasName="createdbyname", DataTypeId=1},
        };
    }

    /// <summary>
    /// Lists source settings. All three joins are LEFT JOINs, so a setting whose refsourceid,
    /// doctypeid or docpropertyid has no match still appears, with the matching name column null.
    /// </summary>
    public class SourceSettingsDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Integrations.Providers.DataListProviders.SourceSettingsDataListProvider, Ellano.Platform.Integrations");
        public string DataListName => "SourceSettings";
        /// <summary>
        /// sourcename comes from the join on refsourceid, so it names the referenced source. The
        /// setting's own sourceid is returned as a plain id and is not joined to any table.
        /// </summary>
        public string QueryString => @"SELECT ellano_sourcesettings.sourcesettingid,ellano_sourcesettings.sourceid,ellano_sources.sourcename,ellano_sourcesettings.refsourceid,ellano_sourcesettings.value,ellano_sourcesettings.refguid,ellano_sourcesettings.refid,ellano_sourcesettings.doctypeid,ellanoforms_doctypes.doctypename,ellano_sourcesettings.docpropertyid,ellanoforms_docproperties.docpropertyname,ellano_sourcesettings.installedappid,ellano_sourcesettings.tenantid,ellano_sourcesettings.versionguid,ellano_sourcesettings.createddate,ellano_sourcesettings.createdby,ellano_sourcesettings.lastupdateddate,ellano_sourcesettings.lastupdatedby,ellano_sourcesettings.latid,ellano_sourcesettings.lngid,ellano_sourcesettings.remoteid,ellano_sourcesettings.ownerid,ellano_sourcesettings.statusid,ellano_sourcesettings.ipaddress,ellano_sourcesettings.deviceid FROM ellano_sourcesettings LEFT JOIN ellano_sources ON ellano_sourcesettings.refsourceid = ellano_sources.sourceid LEFT JOIN ellanoforms_doctypes ON ellano_sourcesettings.doctypeid = ellanoforms_doctypes.doctypeid LEFT JOIN ellanoforms_docproperties ON ellano_sourcesettings.docpropertyid = ellanoforms_docproperties.docpropertyid";
        public QueryType QueryType => QueryType.Query;
        public UniqueKey UniqueKey => DataLists.SourceSettings;

        public DataListType DataListType => DataListType.Platform;
        /// <summary>
        /// In this query, the sourcename column is the one reached through refsourceid.
        /// </summary>
        public string SearchColumns => "SourceName";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "SourceSettingId";
        public string Parameters => null;
        public bool IsStoredProcedure => false;

        /// <summary>
        /// Built anew on every read, with eleven of the query's columns. The query's remaining
        /// columns, such as createddate, ownerid, statusid and deviceid, get no entry here.
        /// doctypename and docpropertyname point at the joined forms tables rather than at
        /// ellano_sourcesettings.
        /// </summary>
        public List<DataListColumn> DataListColumns => new List<DataListColumn>()
        {
            new DataListColumn{ ColumnName = "ellano_sources.sourcename", AliasName="sourcename", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellano_sourcesettings.sourceid", AliasName="sourceid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellano_sourcesettings.refsourceid", AliasName="refsourceid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellano_sourcesettings.sourcesettingid", AliasName="sourcesettingid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellano_sourcesettings.refguid", AliasName="refguid", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellano_sourcesettings.value", AliasName="value", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellano_sourcesettings.doctypeid", AliasName="doctypeid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanoforms_doctypes.doctypename", AliasName="doctypename", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellano_sourcesettings.docpropertyid", AliasName="docpropertyid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanoforms_docproperties.docpropertyname", AliasName="docpropertyname", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellano_sourcesettings.installedappid", AliasName="installedappid", DataTypeId=4},
        };
    }
}
