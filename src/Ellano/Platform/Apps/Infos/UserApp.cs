/*
 * Maps ellano_userapps rows. Each row links a user to an installed app with a display index, a
 * groupable status and an app group. The rows are read through a select with no filter and ordered
 * by UserId.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// Per-user settings for an installed app, from ellano_userapps.
    /// </summary>
    public class UserApp : BaseInfo, IInfo
    {
        public enum Property
        {
            UserAppId,
            UserId,
            InstalledAppId,
            GroupableStatusId,
            DisplayIndex,
            AppGroupId,
            ContactId
        }


        #region properties
        public Int64 UserAppId { get; set; }
        public Int64 UserId { get; set; }
        public Int64 InstalledAppId { get; set; }
        public int GroupableStatusId { get; set; }
        public int DisplayIndex { get; set; }
        public Int64 AppGroupId { get; set; }
        public bool PublicGroup { get; set; }

        public string __TableName => "ellano_userapps";

        public override Select GetQuery()
        {
            // A bare select on the table, with no column list, joins or filter.
            return new Select("ellano_userapps");
        }

        public SortList GetDefaultSort()
        {
            var result = new SortList();
            // The column name comes from Property.UserId.ToString(), which gives "UserId". Apps of
            // one user are not ordered further, so DisplayIndex plays no part in this sort.
            result.Add(new Sort(Property.UserId.ToString(), SortOrder.Asc));
            return result;
        }

        #endregion
    }
}
