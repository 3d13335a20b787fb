/*
 * Describes one column entry of a filter: the filter it belongs to, the column name and index, a
 * default and an additional value, and an operator kept as a string. It declares IRequest yet adds
 * nothing beyond these properties.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform;
using System;
using System.Linq.Expressions;
using Ellano.Data;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class FilterColumn : BaseRequest, IRequest
    {
        public long FilterColumnId { get; set; }

        public long FilterId { get; set; }

        public string FilterColumnName { get; set; }

        public int ColumnIndex { get; set; }

        public string DefaultValue { get; set; }

        public string AddlValue { get; set; }

        public string Operator { get; set; }
    }
}
