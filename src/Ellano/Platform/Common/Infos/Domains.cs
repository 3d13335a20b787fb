/*
 * Maps the ellanocommon_domains table, one row per domain URL with its id. GetQuery selects every
 * column with AllColumns, and the default order is by domain id.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    public class Domains : BaseInfo, IInfo
    {
        public enum Property
        {
            DomainId,
            DomainUrl,
            StatusId
        }
        public long DomainId
        {
            set;
            get;
        }
        public string DomainUrl
        {
            set;
            get;
        }
        public string __TableName => "ellanocommon_domains";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_domains")
                .AllColumns();
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            // The lowest domain id comes first: 1, 2, 10, because the column is numeric.
            sl.Add(new Sort("domainid", SortOrder.Ascending));
            return sl;
        }

    }
}
