/*
 * Carries up to sixteen string values, Token0 through Token15, as one serializable info object.
 * __TableName returns null, while GetQuery selects from the vw_ellanocmn_tagcategoryinfo view and
 * GetDefaultSort orders by datalistname ascending.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{

    [Serializable]
    public class TokenList : BaseInfo, IInfo
    {

        /// <summary>
        /// The sixteen slots are separate properties rather than an array, so a seventeenth value
        /// has nowhere to go and any unset slot stays null.
        /// </summary>
        public string Token0 { get; set; }
        public string Token1 { get; set; }
        public string Token2 { get; set; }
        public string Token3 { get; set; }
        public string Token4 { get; set; }
        public string Token5 { get; set; }
        public string Token6 { get; set; }
        public string Token7 { get; set; }
        public string Token8 { get; set; }
        public string Token9 { get; set; }
        public string Token10 { get; set; }
        public string Token11 { get; set; }
        public string Token12 { get; set; }
        public string Token13 { get; set; }
        public string Token14 { get; set; }
        public string Token15 { get; set; }

        public string __TableName
        {
            get
            {
                return null;
            }
        }

        public override Select GetQuery()
        {
            return new Select("vw_ellanocmn_tagcategoryinfo");
        }

        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Sort("datalistname", SortOrder.Asc));

            return sortList;
        }
    }
}
