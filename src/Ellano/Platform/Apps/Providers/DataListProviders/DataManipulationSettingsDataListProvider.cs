/*
 * Builds the data manipulation settings lookup list. Each setting row is joined to its document
 * type, its optional join document type and up to four document properties, so every id is
 * returned beside a readable name. Table aliases let the same doctype and property tables be
 * joined several times in different roles. The fourteen declared columns follow the query's output
 * order, each with an alias equal to its name.
 */
using Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    public class DataManipulationSettingsDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Apps.Providers.DataListProviders.DataManipulationSettingsDataListProvider, Ellano.Platform.Apps.Providers");
        public string DataListName => "DataManipulationSettings";
        /// <summary>
        /// The inner joins return a setting only when its DocTypeId, SrcIdProperty, SrcTextProperty
        /// and DstIdProperty each match a row, so a setting with any one of them unmatched is
        /// missing from the list. JoinDocTypeId and JoinPropertyId use left outer joins, so a
        /// setting without them still appears. For example, a row with JoinDocTypeId NULL and all
        /// other ids valid is returned with JoinDocTypeName and JoinDocPropertyName NULL.
        /// </summary>
        public string QueryString => "select EllanoSync_ManipulationSettings.ManipulationSettingId, EllanoSync_ManipulationSettings.AppId, EllanoSync_ManipulationSettings.DocTypeId, EllanoForms_DocTypes.DoctypeName, EllanoSync_ManipulationSettings.SrcIdProperty, EllanoForms_DocProperties.DocPropertyName as SrcIdPropertyName, EllanoSync_ManipulationSettings.SrcTextProperty, SrtTextDocProperties.DocPropertyName as SrcTextPropertyName, EllanoSync_ManipulationSettings.DstIdProperty, DstIdDocProperties.DocPropertyName as DstIdPropertyName, EllanoSync_ManipulationSettings.JoinDocTypeId, JoinDocTypes.DocTypeName as JoinDocTypeName, EllanoSync_ManipulationSettings.JoinPropertyId, JoinDocProperties.DocPropertyName as JoinDocPropertyName from EllanoSync_ManipulationSettings inner join EllanoForms_DocTypes on EllanoSync_ManipulationSettings.DocTypeId = EllanoForms_DocTypes.DocTypeId left outer join EllanoForms_DocTypes as JoinDocTypes on EllanoSync_ManipulationSettings.JoinDocTypeId = JoinDocTypes.DocTypeId inner join EllanoForms_DocProperties on EllanoSync_ManipulationSettings.SrcIdProperty = EllanoForms_DocProperties.DocPropertyId inner join EllanoForms_DocProperties as SrtTextDocProperties on EllanoSync_ManipulationSettings.SrcTextProperty = SrtTextDocProperties.DocPropertyId inner join EllanoForms_DocProperties as DstIdDocProperties on EllanoSync_ManipulationSettings.DstIdProperty = DstIdDocProperties.DocPropertyId left outer join EllanoForms_DocProperties as JoinDocProperties on EllanoSync_ManipulationSettings.JoinPropertyId = JoinDocProperties.DocPropertyId";
        public QueryType QueryType => QueryType.Generated;
        public UniqueKey UniqueKey => Apps.Resources.DataLists.DataManipulationSettings;
        public DataListType DataListType => DataListType.Lookup;
        public string SearchColumns => "";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "";
        public string Parameters => null;
        public bool IsStoredProcedure => false;
        /// <summary>
        /// Each read builds a new list; the id entries use type id 4 and the joined name entries
        /// use type id 1.
        /// </summary>
        public List<DataListColumn> DataListColumns
        {
            get
            {
                var dataListColumns = new List<DataListColumn>();
                // ColumnName and AliasName are the query's output names, including the aliases
                // SrcIdPropertyName, SrcTextPropertyName, DstIdPropertyName, JoinDocTypeName and
                // JoinDocPropertyName; renaming an alias in QueryString means changing the
                // matching entry here.
                dataListColumns.Add(new DataListColumn { ColumnName = "ManipulationSettingId", AliasName = "ManipulationSettingId", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "AppId", AliasName = "AppId", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "DocTypeId", AliasName = "DocTypeId", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "DoctypeName", AliasName = "DoctypeName", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "SrcIdProperty", AliasName = "SrcIdProperty", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "SrcIdPropertyName", AliasName = "SrcIdPropertyName", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "SrcTextProperty", AliasName = "SrcTextProperty", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "SrcTextPropertyName", AliasName = "SrcTextPropertyName", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "DstIdProperty", AliasName = "DstIdProperty", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "DstIdPropertyName", AliasName = "DstIdPropertyName", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "JoinDocTypeId", AliasName = "JoinDocTypeId", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "JoinDocTypeName", AliasName = "JoinDocTypeName", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "JoinPropertyId", AliasName = "JoinPropertyId", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "JoinDocPropertyName", AliasName = "JoinDocPropertyName", DataTypeId = 1 });
                return dataListColumns;
            }
        }
    }
}
