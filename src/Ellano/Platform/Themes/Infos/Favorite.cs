/*
 * Describes a saved favorite in ellano_favorites. It points at an item by type id and ref id, for
 * a contact and an installed app, with a display index. Its query selects every column, and the
 * default order puts the highest FavoriteId first.
 */
using System;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    [Serializable()]
    public class Favorite : Ellano.Platform.Data.BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            FavoriteId,
            TypeId,
            RefId,
            CreatedBy
        }

        public long FavoriteId { get; set; }
        public long ContactId { get; set; }
        public long InstalledAppId { get; set; }
        public int DisplayIndex { get; set; }
        public int TypeId { get; set; }
        public long RefId { get; set; }
        public string __TableName
        {
            get { return "ellano_favorites"; }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellano_favorites").AllColumns();
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            SortList sorts = new SortList();
            // Descending order, so favorite 12 is listed before favorite 7.
            sorts.Add(new Ellano.Data.Sorting.Sort("FavoriteId", SortOrder.Descending));
            return sorts;
        }
    }
}
