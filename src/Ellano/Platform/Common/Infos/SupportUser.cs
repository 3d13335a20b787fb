/*
 * Represents a support user row from ellanocommon_supportusers, linking a user id and an EllanoId
 * with two static URLs. All rows are read without a filter and ordered by supportuserid.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    public class SupportUser : BaseInfo,IInfo
    {
        public enum Property
        {
            /// <summary>
            /// Property has UserId, SessionId and EllanoId. SupportUserId and the two URL
            /// properties have no entry, and no SessionId property is declared here.
            /// </summary>
            UserId, SessionId, EllanoId,
        }

        public long SupportUserId
        {
            set;
            get;
        }
        public long UserId
        {
            set;
            get;
        }
        public string EllanoId
        {
            set;
            get;
        }

        public string StaticListUrl
        {
            set;
            get;
        }
        public string StaticCreateUrl
        {
            set;
            get;
        }

        public string __TableName => "ellanocommon_supportusers";

        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("supportuserid", SortOrder.Ascending));
            return sl;
        }
        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_supportusers");
        }
    }
}
