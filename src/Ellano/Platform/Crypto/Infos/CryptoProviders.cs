/*
 * Describes a row of the ellano_cryptoproviders table for the data layer. It holds five typed
 * columns, the table name, a default ascending sort on cryptoproviderid and a Property enum naming
 * each column.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
namespace Ellano.Platform.Crypto.Infos
{
    
    public class CryptoProviders : BaseInfo, IInfo
    {
        public long cryptoproviderid { get; set; }
        public string ProviderClass { get; set; }
        public string ProviderName { get; set; }
        public string Description { get; set; }
        public string UniqueId { get; set; }

        /// <summary>
        /// Declared with new, so it hides the base member rather than overriding it; code that
        /// reads __TableName through a BaseInfo reference gets the base value, not this one.
        /// </summary>
        public new string __TableName
        {
            get
            {
                return "ellano_cryptoproviders";
            }
        }
        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Ellano.Data.Sorting.Sort("cryptoproviderid", Ellano.Data.Enums.SortOrder.Ascending));
            return sortList;
        }
        public new enum Property
        {
            cryptoproviderid,
            ProviderClass,
            ProviderName,
            Description,
            UniqueId,
        }
    }
}
