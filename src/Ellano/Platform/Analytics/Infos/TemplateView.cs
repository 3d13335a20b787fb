/*
 * Carries one template view of a report: its names, header, body and footer text with print
 * variants, paging, card, carousel and sub-template settings, script text and a display mode.
 * GetQuery selects all columns of the template view table, and GetDefaultSort orders by template
 * name. SubTemplateList can hold further TemplateView objects nested under this one.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Analytics.Infos
{    
    ///<summary>
    ///Entity : TemplateViews(Info Class)
    ///</summary>
    public class TemplateView : BaseInfo, IInfo
    {
        ///<summary>
        ///TemplateViewId
        ///</summary>
        public long TemplateViewId { get; set; }
        ///<summary>
        ///TemplateName
        ///</summary>
        public string TemplateName { get; set; }
        public string DisplayName { get; set; }
        ///<summary>
        ///HeaderText
        ///</summary>
        public string HeaderText { get; set; }
        ///<summary>
        ///TemplateText
        ///</summary>
        public string TemplateText { get; set; }
        ///<summary>
        ///FooterText
        ///</summary>
        public string FooterText { get; set; }
        ///<summary>
        ///ReportId
        ///</summary>
        public long ReportId { get; set; }
        public bool EnableCardMode { get; set; }
        public int PageSize { get; set; }
        public string SubTemplates { get; set; }
        public bool EnableSubTemplatesMode { get; set; }
        public bool IsCarousel { get; set; }
        public string Js { get; set; }
        public int DisplayModeTypeId { get; set; }
        public bool IsDefault { get; set; }
        public string PrintTemplateText { get; set; }
        public string PrintHeaderText { get; set; }
        public string PrintFooterText { get; set; }
        public bool ViewAll { get; set; }
        /// <summary>
        /// Nothing in this class fills the list, so it stays null until other code sets it.
        /// </summary>
        public List<TemplateView> SubTemplateList { get; set; }

        public string __TableName
        {
            get
            {
                return "vw_ellanoanalytics_templateviewinfo";
            }

        }

        public enum Property
        {
            TemplateViewId,
            TemplateName,
            Header,
            Text,
            ReportId
         }

        public override Select GetQuery()
        {
            // Reads every column of the base table with no join and no filter.
            return new Select("ellanoanalytics_templateview").AllColumns();


        }
        /// <summary>
        /// Orders by TemplateName ascending, so templates list alphabetically by name.
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList()
            {
                { new Sort("TemplateName", Ellano.Data.Enums.SortOrder.Ascending) }
            };
        }
    }
}
