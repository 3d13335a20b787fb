/*
 * Maps ellanoapps_marketplace rows with their id, reference id, unique id, description, display
 * text and type id, and lists them by marketplaceid.
 */
using System;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// Marketplace entry read straight from ellanoapps_marketplace with no joins.
    /// </summary>
    public class marketplace : BaseInfo, IInfo
    {
        public enum Property
        {
            marketplaceid,
            refid,
            uniqueid,
            ItemId
        }


        #region properties
        public Int64 Marketplaceid { get; set; }
        public Int64 Refid { get; set; }
        public string Uniqueid { get; set; }
        public string Description { get; set; }
        public string Displaytext { get; set; }
        public int Typeid { get; set; }

        public string __TableName => "ellanoapps_marketplace";


        public override Select GetQuery()
        {
            // No Columns call is made, so the column set is whatever Select uses by default for a
            // bare table.
            return new Select("ellanoapps_marketplace");
        }

        public SortList GetDefaultSort()
        {

            var result = new SortList();
            // marketplaceid is the only sort key, so entries that share a refid or typeid are not
            // grouped.
            result.Add(new Sort("marketplaceid"));
            return result;
        }

        #endregion
    }
}
