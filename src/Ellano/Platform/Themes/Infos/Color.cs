/*
 * Describes a color row of ellano_colors with a name, a code and a background. It gives the data
 * layer a query on that table and a default order.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    public class Color : Ellano.Platform.Data.BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            Color,
            ColorCode,
            Background,
            ColorName
        }
        public long ColorId { get; set; }
        public string ColorName { get; set; }
        public string ColorCode { get; set; }
        public string Background { get; set; }

        /// <summary>
        /// The default order is the colorid column alone, so colors come back in ascending id
        /// order.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sorts = new SortList();
            sorts.Add(new Sort("colorid"));
            return sorts;
        }

        public override Select GetQuery()
        {
            return new Select("ellano_colors");
        }
        public string __TableName
        {
            get { return "ellano_colors"; }
        }
    }
}
