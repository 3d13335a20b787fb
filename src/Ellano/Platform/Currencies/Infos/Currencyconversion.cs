using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
namespace Ellano.Platform.Currencies.Infos
{
    /// <summary>
    /// Exchange rate record between two currencies, with both currency names filled from joined
    /// currency rows.
    /// </summary>
    public class CurrencyConversion : BaseInfo, IInfo
    {
        public string ShortCode { get; set; }
        public long CurrencyConvId { get; set; }
        public long FromCurrencyId { get; set; }
        public long ToCurrencyId { get; set; }
        public decimal FromCurrencyValue { get; set; }
        public decimal ToCurrencyValue { get; set; }
        public decimal ConversionRate { get; set; }
        public decimal ExchangeValue { get; set; }
        public string OperatorType { get; set; }
        public DateTime EffectiveDate { get; set; }
        public string FromCurrencyName { get; set; }
        public string ToCurrencyName { get; set; }

        /// <summary>
        /// Declared with new, so a base-typed reference does not return this table name.
        /// </summary>
        public new string __TableName
        {
            get
            {
                return "ellano_currencyconversion";
            }
        }
        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sortList = new SortList();
            // Sorts on fromcurrencyid, a column of the conversion table that the outer select
            // sees once (the joined currencies add only their names).
            sortList.Add(new Ellano.Data.Sorting.Sort("fromcurrencyid", Ellano.Data.Enums.SortOrder.Ascending));
            return sortList;
        }
        public override Select GetQuery()
        {
            // The aliases fromcurrencyname and tocurrencyname fill FromCurrencyName and
            // ToCurrencyName.
            string[] columns = new string[]{
                "cc.*",
                "fc.currencyname as fromcurrencyname",
                "tc.currencyname as tocurrencyname",
            };
            // Both inner joins hit ellano_currency under aliases fc and tc; a rate whose from or
            // to currency row is missing drops out of the result.
            var qry = new Ellano.Data.Sql.Select("ellano_currencyconversion cc")
            .InnerJoin("ellano_currency fc", Ellano.Data.Expressions.Exp.EqColumns("fc.currencyid", "cc.fromcurrencyid"))
            .InnerJoin("ellano_currency tc", Ellano.Data.Expressions.Exp.EqColumns("tc.currencyid", "cc.tocurrencyid"))
            .Columns(columns: columns);
            return qry;
        }
        public new enum Property
        {
            CurrencyId,
            ToCurrencyId,
            FromCurrencyId,
        }
    }
    
}
