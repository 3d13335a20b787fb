/*
 * Describes one series-setting property row and is marked Serializable. GetQuery selects the whole
 * series-setting properties table with no column list or join, and GetDefaultSort orders rows by
 * seriessettingpropertyid ascending.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Forms.Infos
{
    [Serializable]
    public class SeriesSetting : BaseInfo, IInfo
    {
        public long SeriesSettingPropertyId { get; set; }

        public long FormPropertyId { get; set; }

        public long DocPropertyId { get; set; }

        public string DocPropertyName { get; set; }

        public string FormPropertyName { get; set; }

        public bool IsManualSeries { get; set; }

        public long RefFormPropertyId { get; set; }

        /// <summary>
        /// Lists five of the properties; FormPropertyName and IsManualSeries have no entry, and the
        /// DocPropertyId member is spelled DocpropertyId.
        /// </summary>
        public enum Property
        {
            SeriesSettingPropertyId,
            FormPropertyId,
            DocpropertyId,
            DocPropertyName,
            RefFormPropertyId
        }

        public string __TableName => "ellanoforms_seriessettingproperties";

        public override Select GetQuery()
        {
            return new Select(TableName.EllaNoFormsSeriesSettingProperties);
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            // Sorting on the id column gives a fixed order, lowest id first.
            sort.Add(new Sort("seriessettingpropertyid", SortOrder.Ascending));
            return sort;
        }
    }
}
