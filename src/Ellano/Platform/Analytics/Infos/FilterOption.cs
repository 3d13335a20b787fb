/*
 * Holds one option of a filter: its name, up to two option values and an ExpOptId. It is keyed by
 * FilterOptionId and linked to its filter by FilterId. GetQuery reads the whole filter options
 * table and GetDefaultSort orders by OptionName.
 */
namespace Ellano.Platform.Analytics.Infos
{
    using Ellano.Data.Sorting;
    using Ellano.Platform.Data;
    using Ellano.Data.Enums;

    public class FilterOption : BaseInfo,IInfo
    {
        #region Get Properties

        public long FilterOptionId { get; set; }
        public long FilterId { get; set; }
        public string FilterName { get; set; }
        public int ExpOptId { get; set; }
        /// <summary>
        /// ExpOptId, _ExpOptId and Exp_OptId are three independent auto-properties of different
        /// types, so setting one never updates the others.
        /// </summary>
        public ExpOp _ExpOptId {get;set;}
        public string Exp_OptId {get;set;}
        public string OptionName { get; set; }
        public string OptionValue1 { get; set; }
        public string OptionValue2 { get; set; }
        public bool IsStage {get;set;}

        #endregion
        
        public string __TableName => "ellanoanalytics_filteroptions";

        public enum Property
        {
            FilterOptionId,
            FilterId,
            OptionName,
            ExpOptId
        }
        
        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanoanalytics_filteroptions")
                .AllColumns();
        }

		public SortList GetDefaultSort() 
        {
			SortList defaultSortInfo = new SortList();
			defaultSortInfo.Add(new Sort("OptionName", SortOrder.None));

            return defaultSortInfo;
		}
    }
}
