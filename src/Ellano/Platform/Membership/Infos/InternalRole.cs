/*
 * Describes one internal role row; GetQuery selects from the internal roles table with no join,
 * and GetDefaultSort orders by internal role name ascending.
 */
using System;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Data.Enums;

namespace Ellano.Platform.Membership.Infos
{
    [Serializable]
    public class InternalRole : BaseInfo, IInfo
    {
        public long InternalRoleId { get; set; }
        public string InternalRoleName { get; set; }
        public bool IsAdminRole { get; set; }
        public string Description { get; set; }

        public string __TableName { get { return "ellanopermissions_internalroles"; } }

        public enum Property
        {
            /// <summary>
            /// Only these two properties are listed; IsAdminRole and Description have no entry.
            /// </summary>
            InternalRoleId,
            InternalRoleName,
        }

        public override Select GetQuery()
        {           
            // No Columns call is made, so the select carries only the table name.
            return new Select("ellanopermissions_internalroles");
        }

        public SortList GetDefaultSort()
        {
            SortList orderbylist = new SortList();
            orderbylist.Add(new Sort("internalrolename", SortOrder.Asc));
            return orderbylist;
        }
    }
}
