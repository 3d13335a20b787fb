/*
 * Maps a currency row of ellano_currency. GetQuery selects every column under the alias c, and the
 * default sort orders rows by CurrencyId ascending.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
namespace Ellano.Platform.Currencies.Infos
{
    public class Currency : BaseInfo, IInfo
    {
        public string ShortCode { get; set; }
        public long CurrencyId { get; set; }
        public string CurrencyName { get; set; }
        public string CurrencySymbol { get; set; }
        public string IntegerPart { get; set; }
        public string DecimalPart { get; set; }

        /// <summary>
        /// Declared with new, so it hides the base member; code that reads it through a BaseInfo
        /// reference does not see this table name.
        /// </summary>
        public new string __TableName
        {
            get
            {
                return "ellano_currency";
            }
        }
        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Ellano.Data.Sorting.Sort("CurrencyId", Ellano.Data.Enums.SortOrder.Ascending));
            return sortList;
        }
        public override Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellano_currency c").AllColumns();
        }
        /// <summary>
        /// Names only CurrencyId, unlike the six properties declared above.
        /// </summary>
        public new enum Property
        {
            CurrencyId,
        }
    }
    
}
