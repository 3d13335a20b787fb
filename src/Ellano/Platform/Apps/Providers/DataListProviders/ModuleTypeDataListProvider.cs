/*
 * Describes the module types data list, a table list read by a text query over every column of
 * ellanocmn_moduletypes. It searches on ModuleTypeName, sorts by ModuleTypeId and uses CreatedBy
 * as the contact column. The column list is implemented explicitly on IDataListProvider, so
 * callers reach it only through that interface.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DevOrgs.Managers;
using Ellano.Platform.Keys;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using System.Linq;

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    public class ModuleTypeDataListProvider : BaseDataListProvider, IDataListProvider
    {
        #region Properties
        public Package ClassPackage => new Package("Ellano.Platform.Apps.Providers.DataListProviders.ModuleTypeDataListProvider, Ellano.Platform.Apps.Providers");
        public string DataListName => "ModuleTypes";
        public string QueryString => "select * from ellanocmn_moduletypes";
        public QueryType QueryType => QueryType.Text;
        /// <summary>
        /// The unique key is taken from the DevOrgs resources, not from this namespace's own
        /// resources.
        /// </summary>
        public UniqueKey UniqueKey => DevOrgs.Resources.DataLists.ModuleTypes;
        public DataListType DataListType => DataListType.Tables;
        public string SearchColumns => "ModuleTypeName";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "ModuleTypeId";
        public string Parameters => null;
        public bool IsStoredProcedure => false;
        #endregion

        /// <summary>
        /// Each read of this property builds a new list, so a caller that changes the returned list
        /// does not affect later reads.
        /// </summary>
        List<DataListColumn> IDataListProvider.DataListColumns
        {
            get
            {
                List<DataListColumn> lstCols = new List<DataListColumn>();
           
                // The columns are named in lowercase with empty aliases and keep the order id,
                // name, description.
                lstCols.Add(new DataListColumn()
                {
                    ColumnName = "moduletypeid",
                    AliasName = "",
                    DataTypeId = 4
                });
                lstCols.Add(new DataListColumn()
                {
                    ColumnName = "moduletypename",
                    AliasName = "",
                    DataTypeId = 1
                });
                lstCols.Add(new DataListColumn()
                {
                    ColumnName = "description",
                    AliasName = "",
                    DataTypeId = 1
                });
               

               
                // Returns exactly three columns, even though the query selects every column of the
                // table.
                return lstCols;
            }
        }

    }
}
