/*
 * Stores a sharing link from one tenant to another as a row of three ids in
 * ellanocommon_sharedtenants. GetQuery names those three columns explicitly, and the default order
 * is by the link's own id.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    [Serializable]
    public class SharedTenant:BaseInfo,IInfo,ICommonBaseInfo
    {
        public enum Property
        {
            SharedTenantId,
            FromTenantId,
            ToTenantId
        }
        public long SharedTenantId
        {
            set;
            get;
        }
        /// <summary>
        /// FromTenantId and ToTenantId give the link a direction: a row from tenant 4 to tenant 7
        /// is a different row from one from 7 to 4.
        /// </summary>
        public long FromTenantId
        {
            set;
            get;
        }
        public long ToTenantId
        {
            set;
            get;
        }

        public string __TableName => "EllanoCommon_ShredTenants";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            string[] columns = { "ellanocommon_sharedtenants.sharedtenantid", "ellanocommon_sharedtenants.fromtenantid", "ellanocommon_sharedtenants.totenantid" };
            return new Ellano.Data.Sql.Select("ellanocommon_sharedtenants")
                .Columns(columns);
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("sharedtenantid", SortOrder.Ascending));
            return sl;
        }
    }
}
