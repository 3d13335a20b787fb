/*
 * Base class shaped like BaseInfo but with fewer fields and no JSON attributes. It has no RowID,
 * user or tenant names, RemoteId or stage fields. It adds a virtual __TableName that, like
 * __PkColumn, defaults to an empty string.
 */
using System;
using System.Collections.Generic;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data
{
    public abstract class NBaseInfo
    {
        public DateTime CreatedDate { get; set; }
        public long CreatedBy { get; set; }       

        public long LastUpdatedBy { get; set; }

        public DateTime LastUpdatedDate { get; set; }
        public int StatusId { get; set; }
        public string StatusName { get; set; }
        public long TenantId { get; set; }

        public string VersionGuid { get; set; }



        public virtual string __PkColumn
        {
            get
            {
                return "";
            }
        }

        public virtual string __TableName
        {
            get
            {
                return "";
            }
        }

        public virtual Select GetQuery()
        {
            return null;
        }

        public virtual List<UserColumn> GetUserColumns()
        {
            return this.GetDefautUserColumns();
        }

        /// <summary>
        /// Builds a new one-entry list on each call, naming CreatedBy with IsEmployee false, so an
        /// override can extend the result safely.
        /// </summary>
        protected List<UserColumn> GetDefautUserColumns()
        {
            List<UserColumn> _cols = new List<UserColumn>();
            _cols.Add(new UserColumn() { ColumnName = "CreatedBy", IsEmployee = false });
            return _cols;

        }

    }
}
