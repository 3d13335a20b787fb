/*
 * Maps a row of the ellano_structures table, with its id, name and width. No GetQuery is defined
 * here, and the default sort is StructureId ascending.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Infos
{
    #region Entity Class

    public class Structures : BaseInfo, IInfo
    {
        #region Constructors

        public Structures()
        {
        }

        #endregion


        public enum Property
        {
            StructureId,
            StructureName,
            StructureWidth
        }

        public long StructureId { get; set; }

        public string StructureName { get; set; }

       
        /// <summary>
        /// Kept as a string rather than a number, so callers that need a numeric width must parse
        /// it.
        /// </summary>
        public string StructureWidth { get; set; }



        #region IInfo Properties

        public string __TableName
        {
            get
            {
                return "ellano_structures";
            }
        }
        #endregion

        public SortList GetDefaultSort()
        {
            SortList sl = new SortList();
            sl.Add(new Sort("StructureId", SortOrder.Ascending));

            return sl;
        }
    }
    #endregion  
}
