/*
 * Describes one card view tied to a report through ReportId, with the applied and assign columns,
 * a grouping flag and template text. GetQuery returns every column of the card view table and adds
 * no condition. GetDefaultSort orders by card name.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Infos
{
    /// <summary>
    /// Card view of a report, read with all columns from ellanoanalytics_cardview.
    /// </summary>
    public class CardView : BaseInfo,IInfo
    {
        #region Get Properties

        public long CardViewId { get; set; }
        public string CardName { get; set; }
        public string DisplayName{get;set;}
        public string AppliedColumn { get; set; }
        public string AssignColumn { get; set; }
        public bool IsDivideGroup { get; set; }
        public string TemplateText{ get; set;}
        public long ReportId { get; set; }
        public int DisplayModeTypeId {get;set;}
        public bool ViewAll {get;set;} 

        #endregion
        
        /// <summary>
        /// This matches the table GetQuery reads, so the two literals have to change together.
        /// </summary>
        public string __TableName => "ellanoanalytics_cardview";
        
        public enum Property
        {
            CardViewId,
            CardName,
            AppliedColumn,
            AssignColumn,
            IsDivideGroup,
            GroupColumnName,
            TemplateText,
            ReportId
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanoanalytics_cardview")
                .AllColumns();
        }

		/// <summary>
		/// Builds a new one-entry list on cardname for each call, so the caller owns the result.
		/// </summary>
		public SortList GetDefaultSort() 
        {
			SortList defaultSortInfo = new SortList();
			defaultSortInfo.Add(new Sort("cardname", SortOrder.None));

            return defaultSortInfo;
		}
    }
}
