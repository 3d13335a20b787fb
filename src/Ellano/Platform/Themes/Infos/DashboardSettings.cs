/*
 * Carries a group id with a list of dashboard ids. Unlike the other infos here it does not
 * implement IInfo and defines no GetQuery, so it is only a holder. Its default sort names GroupId.
 */
using System;
using System.Collections.Generic;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    public class DashboardSettings : Ellano.Platform.Data.BaseInfo
    {
        public long GroupId { get; set; }
        public List<long> DashboardIds { get; set; }
        public string __TableName
        {
            get { return ""; }
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            SortList sorts = new SortList();
            sorts.Add(new Ellano.Data.Sorting.Sort("GroupId"));
            return sorts;
        }
    }
}
