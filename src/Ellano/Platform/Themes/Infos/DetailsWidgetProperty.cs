/*
 * Stores one labelled value of a detail widget in ellano_detailswidgetproperties, linked by
 * DetailWidgetId, with an optional hyperlink and a converter type and value. The query names only
 * the table, and entries come back in propertyindex order.
 */
using System;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Themes.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    [Serializable()]
    public class DetailsWidgetProperty : Ellano.Platform.Data.BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            DetailsWidgetPropertyId,
            DetailWidgetId,
            Label,
            Value,
            VersionGuid
        }

        public long DetailsWidgetPropertyId { get; set; }

        public long DetailWidgetId { get; set; }

        public string Label { get; set; }

        public string Value { get; set; }

        public long PropertyIndex { get; set; }

        public string HyperLink { get; set; }

        /// <summary>
        /// The ConverterType enum comes from Ellano.Platform.Themes.Enums, and ConverterValue is
        /// kept next to it as text.
        /// </summary>
        public ConverterType ConverterType { get; set; }

        public string ConverterValue { get; set; }

        public string __TableName
        {
            get { return "ellano_detailswidgetproperties"; }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellano_detailswidgetproperties");
        }

        /// <summary>
        /// propertyindex is a number, so 2 sorts before 10.
        /// </summary>
        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            SortList sorts = new SortList();
            sorts.Add(new Ellano.Data.Sorting.Sort("propertyindex"));
            return sorts;
        }
    }
}
