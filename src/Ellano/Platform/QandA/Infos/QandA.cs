/*
 * Info record for a Q&A definition in table ellanoqa_definition, holding a question name, the
 * report, widget and portlet ids, and a visualization value.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.QandA.Infos
{
    public class QandA : BaseInfo, IInfo
	{
		public long Definitionid { get; set; }
		public string QuestionName { get; set; }
		public long ReportId { get; set; }
		public long WidgetId { get; set; }
		public long PortletId { get; set; }

		public long Visualization { get; set; }
		
		/// <summary>
		/// Hides the base enum with new, naming the properties of this record.
		/// </summary>
		public new enum Property
		{
			DefinitionId,
			QuestionName,
			ReportId,
			WidgetId,
			PortletId,
			Visualization,
		}

		public string __TableName
		{
			get { return "ellanoqa_definition"; }
		}

		/// <summary>
		/// Orders by QuestionName ascending, so "Budget" comes before "Sales".
		/// </summary>
		public SortList GetDefaultSort()
		{
			var sortList = new SortList();
			sortList.Add(new Sort("QuestionName", SortOrder.Ascending));
			return sortList;
		}
	}
}
