/*
 * Describes a favorite as read for display. It adds the item's title, image URL, SVG icon URL and
 * a group id to the favorite's own type, ref, id and index. GetQuery reads every column of the
 * vw_myfavorites view, while __TableName names ellano_favorites, and rows sort by DisplayIndex
 * ascending.
 */
using System;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    [Serializable()]
    public class MyFavorite : Ellano.Platform.Data.BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            TypeId,
            RefId,
            FavoriteId,
            DisplayIndex
        }

        public int TypeId { get; set; }
        public long RefId { get; set; }
        public string RefTitle { get; set; }
        public string ImageUrl { get; set; }
        public string SvgIconUrl { get; set; }
        public int DisplayIndex { get; set; }
        public long FavoriteId { get; set; }
        public long GroupId { get; set; }

        public string __TableName
        {
            get { return "ellano_favorites"; }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("vw_myfavorites").AllColumns();
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            SortList sorts = new SortList();
            // Ascending display index, so index 0 is listed before index 3.
            sorts.Add(new Ellano.Data.Sorting.Sort("DisplayIndex", SortOrder.Ascending));
            return sorts;
        }
    }
}
