/*
 * Base class for stored records. It adds audit, location, source, owner and device columns to the
 * tenant id and new-entity flag from Entity, and describes how those columns join to parent
 * tables. Each public Get* method is virtual and delegates to a protected default, so a subclass
 * can override it and still call or extend the default list.
 */
using System;

using System.Collections.Generic;

using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.Data
{
    public abstract class BaseEntity : Entity
    {
        /// <summary>
        /// SetDefaultValues in BaseRepository keeps a supplied value that is neither empty nor the
        /// all-zero GUID, and otherwise generates a new one.
        /// </summary>
        public string versionguid { get; set; }

        public DateTime createddate { get; set; }
        public long createdby { get; set; }

        public DateTime lastupdateddate { get; set; }
        public long lastupdatedby { get; set; }

        public int statusid { get; set; }
        public decimal latid { get; set; }
        public decimal lngid { get; set; }
        public long sourceid { get; set; }

        public string remoteid { get; set; }
        public long ownerid { get; set; }

        public string ipaddress { get; set; }

        public long deviceid { get; set; }

        /// <summary>
        /// A fresh list is built on each call, so an override can add to the result of
        /// GetDefaultRelations without affecting other instances.
        /// </summary>
        public virtual List<Relation> GetRelations()
        {
            return GetDefaultRelations();
        }

        protected List<Relation> GetDefaultRelations()
        {
            // Both user columns join inner to the contacts table, and tenantid and deviceid join
            // inner to their own tables. ownerid is the only Outer relation, and it also points at
            // the tenants table.
            var relations = new List<Relation> {
                new Relation
                {
                    ColumnName = "createdby",
                    ParentTable = "EllanoCrm_Contacts",
                    ParentColumn = "contactid",
                    RelationType=RelationType.Inner
                },
                new Relation
                {
                    ColumnName = "lastupdatedby",
                    ParentTable = "EllanoCrm_Contacts",
                    ParentColumn = "contactid",
                    RelationType=RelationType.Inner
                },
                new Relation
                {
                    ColumnName = "tenantid",
                    ParentTable = "Ellano_Tenants",
                    ParentColumn = "tenantid",
                    RelationType=RelationType.Inner
                },
                new Relation
                {
                    ColumnName = "ownerid",
                    ParentTable = "Ellano_Tenants",
                    ParentColumn = "tenantid",
                    RelationType=RelationType.Outer
                },
                new Relation
                {
                    ColumnName = "deviceid",
                    ParentTable = "Ellano_Devices",
                    ParentColumn = "deviceid",
                    RelationType=RelationType.Inner
                }
            };

            return relations;
        }

        public virtual List<string> GetContactColumns()
        {
            return GetDefaultContactColumns();
        }

        protected List<string> GetDefaultContactColumns()
        {
            return new List<string> { "CreatedBy" };
        }

        public virtual List<string> GetBranchColumns()
        {
            return GetDefaultBranchColumns();
        }

        /// <summary>
        /// Returns null, not an empty list, so callers of GetBranchColumns must handle null
        /// whenever a subclass does not override it.
        /// </summary>
        protected List<string> GetDefaultBranchColumns()
        {
            return null;
        }
    }
}
