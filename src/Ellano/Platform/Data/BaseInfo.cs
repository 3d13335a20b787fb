/*
 * Base class for read models that carry shared audit, status, tenant, version and stage fields.
 * Subclasses override __PkColumn, GetQuery and GetUserColumns. The defaults are an empty column
 * name, a null query and a one-entry list naming CreatedBy.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Keys;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Ellano.Platform.Entities;

namespace Ellano.Platform.Data
{
    public abstract class BaseInfo
    {
        /// <summary>
        /// System.Text.Json leaves out every member marked [JsonIgnore] when it serializes or
        /// reads. Here that is RowID, the two user-name fields, TenantName, TenantShortCode and
        /// __PkColumn.
        /// </summary>
        [JsonIgnore]
        public long RowID { get; set; }
        public DateTime CreatedDate { get; set; }
        public long CreatedBy { get; set; }
        [JsonIgnore]
        public string CreatedByName { get; set; }
        public long LastUpdatedBy { get; set; }
        [JsonIgnore]
        public string LastUpdatedByName { get; set; }

        public DateTime LastUpdatedDate { get; set; }
        public int StatusId { get; set; }
        public string StatusName { get; set; }
        public long TenantId { get; set; }

        [JsonIgnore]
        //Display only
        public string TenantName { get; set; }
        [JsonIgnore]
        public string TenantShortCode { get; set; }

        public string VersionGuid { get; set; }

        public string RemoteId { get; set; }

        public long StageId { get; set; }
        public string StageName { get; set; }

        [JsonIgnore]
        public virtual string __PkColumn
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
        /// Builds a new list on each call, so an override can add columns to it without touching
        /// other instances.
        /// </summary>
        protected List<UserColumn> GetDefautUserColumns()
        {
            List<UserColumn> _cols = new List<UserColumn>();
            _cols.Add(new UserColumn() { ColumnName = "CreatedBy", IsEmployee = false });
            return _cols;

        }

    }
}
