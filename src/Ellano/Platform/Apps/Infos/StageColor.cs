/*
 * Loads the colour choices in ellano_stagecolors with their id, name and code, and lists them from
 * the highest id down.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// Colour choice available to stages, from ellano_stagecolors.
    /// </summary>
    public class StageColor : BaseInfo, IInfo
    {
        public enum Property
        {
            StageColorId,
            ColorName,
            ColorCode
        }


        #region properties
        public Int64 StageColorId { get; set; }
        public string ColorName { get; set; }
        public string ColorCode { get; set; }
        /// <summary>
        /// Overrides the inherited primary-key column name with stagecolorid for this record.
        /// </summary>
        public override string __PkColumn => "stagecolorid";

        public string __TableName => "ellano_stagecolors";

        public override Select GetQuery()
        {
            var columns = new[]
            {
                "ellano_stagecolors.stagecolorid",
                "ellano_stagecolors.colorname",
                "ellano_stagecolors.colorcode"
            };

            // Only the three columns listed are read, with no joins and no filter.
            return new Select("ellano_stagecolors")
                .Columns(columns);
        }

        public SortList GetDefaultSort()
        {
            var result = new SortList();
            // Descending, so ids 3, 7 and 5 come back as 7, 5, 3.
            result.Add(new Sort("stagecolorid", SortOrder.Desc));
            return result;
        }

        #endregion
    }
}
