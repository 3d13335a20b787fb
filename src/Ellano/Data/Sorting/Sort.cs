using Ellano.Data.Enums;
using Ellano.Data.Sql;

namespace Ellano.Data.Sorting
{
    /// <summary>
    /// One order-by entry: a column, or with no name the position of an output column.
    /// </summary>
    public class Sort
    {
        private SortOrder _order;

        public Sort(string propertyName) : this(propertyName, SortOrder.Asc)
        {
        }

        public Sort(string propertyName, SortOrder order)
        {
            PropertyName = propertyName;
            Order = order;
        }

        public string PropertyName { get; set; }

        public int Postion { get; set; }

        /// <summary>
        /// Every ascending name reads back as Asc and every descending name as Desc, the two
        /// values the dialects test.
        /// </summary>
        public SortOrder Order
        {
            get
            {
                switch (_order)
                {
                    case SortOrder.Ascending:
                    case SortOrder.ASCENDING: return SortOrder.Asc;
                    case SortOrder.Descending:
                    case SortOrder.DESCENDING: return SortOrder.Desc;
                    default: return _order;
                }
            }
            set { _order = value; }
        }

        public string ToString(ISqlDialect dialect)
        {
            return dialect.ToString(this);
        }
    }
}
