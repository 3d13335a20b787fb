/*
 * Maps a browser record, an id and a name, to the ellano_browsers table. It supplies the query
 * that selects from that table and a default order by CreatedDate, oldest first.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using System.Data.Common;
using Ellano.Core;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    /// <summary>
    /// The attribute lets .NET serializers that require it handle Browser instances.
    /// </summary>
    [Serializable]
    public class Browser : BaseInfo, IInfo
    {
        #region Properties Enum
        public enum Property
        {
            BrowserId,
            BrowserName
        }
        #endregion
        #region Properties

        public long BrowserId { get; set; }
        public string BrowserName { get; set; }
        #endregion

        #region Other Properties
        /// <summary>
        /// Keep this in step with the table named in GetQuery below.
        /// </summary>
        public string __TableName { get { return "ellano_browsers"; } }
        public override Select GetQuery()
        {
            return new Select("ellano_browsers");
        }
        #endregion

        #region Default ordering
        /// <summary>
        /// Returns the default sort object that has to be applied on the current info
        /// </summary>
        /// <returns>SortList</returns>
        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            // Ascending order returns the oldest CreatedDate first.
            sort.Add(new Sort("CreatedDate", Ellano.Data.Enums.SortOrder.Ascending));
            return sort;
        }
        #endregion   
    }
}
