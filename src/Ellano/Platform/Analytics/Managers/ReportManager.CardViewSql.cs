/*
 * Builds the SQL for a card report view and adjusts the caller's request filter and sort order to
 * match it. The code picks which viewer's card view to use, narrows the filter to the selected
 * board value and wraps the given SQL in a select that adds a per-group row count and rank. On an
 * unfiltered first page it keeps each group's first five ranked rows. The request is changed in
 * place, so callers need both the returned SQL and the updated request.
 */
#nullable disable
using System;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Helpers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Analytics.Managers
{
	internal partial class ReportManager : BaseManager, IReportManager
	{
		#region Public methods

		public async Task<SelectResponse<string>> GenerateSqlAsync(SelectRequest srequest, ReportViewer obj, Infos.Report info, string sql)
		{
			SelectResponse<Infos.CardView> cardResponse = new SelectResponse<Infos.CardView>();
			SelectRequest card_request = SelectRequest.FromRequest(srequest);
			long viewerId = 0;
			// An explicit viewer id takes priority. Otherwise the display mode picks the report's
			// desktop, mobile or default viewer, and any other mode returns an error.
			if (obj.ViewerId != 0)
			{
				viewerId = obj.ViewerId;
			}
			else if (obj.DisplayModeTypeId == 1)
			{
				viewerId = info.DesktopViewerId;
			}
			else if (obj.DisplayModeTypeId == 2)
			{
				viewerId = info.MobileViewerId;
			}
			else if (obj.DisplayModeTypeId == 3)
			{
				viewerId = info.ViewerId;
			}
			else
			{
				return SelectResponse.CreateErrorResponse("404", "DisplayModeTypeId is invalid");
			}
			cardResponse = await _viewerManager.GetCardViewAsync(card_request, viewerId);

			if (cardResponse.Status == ResponseStatus.Success && cardResponse.Result != null)
			{
				string applied_column = cardResponse.Result.AppliedColumn.Trim();
				Exp f = srequest.Filter();
				// For column data types 3 or 4, the board value is compared as a 64-bit integer,
				// and otherwise as a string. A null board name leaves the filter unchanged.
				var ReportColumnDataType = (int)await GetReportColumnDataTypeAsync(srequest, obj.ReportId, applied_column);
				if ((ReportColumnDataType == 3 || ReportColumnDataType == 4) && obj.BoardName != null)
					f &= Exp.Eq(applied_column, Convert.ToInt64(obj.BoardName));
				else if (obj.BoardName != null)
					f &= Exp.Eq(applied_column, Convert.ToString(obj.BoardName));

				srequest.Filter(f);

				Exp filter_c = srequest.Filter();

				// groupbycount counts the rows that share an applied-column value. Rank numbers
				// the rows within that group by the assign column, starting at 1.
				string[] visible_columns_sql2 = {$"count(1) over(partition by {applied_column} order by {applied_column} asc) as groupbycount",
				 $"ROW_NUMBER() OVER(PARTITION BY {applied_column} order by {applied_column},{cardResponse.Result.AssignColumn.Trim()}) as rank",
				"*"};

				sql = new Select().FromQuery(sql).Columns(visible_columns_sql2).ToString();

				// With page 0, for example, (0+1)*5 = 5 keeps ranks 1 to 5 in each group.
				if (obj.page == 0 && !obj.CountOnly && !((obj?.Filter?.Any() ?? false) || (obj?.InputParameters?.Any() ?? false) || (obj?.DateFilter?.Any() ?? false)))
				{
					filter_c &= Exp.Le("rank", (obj.page + 1) * 5);
					srequest.Filter(filter_c);
				}

				//Sorting Default
				string[] sort_cols = { applied_column, cardResponse.Result.AssignColumn.Trim() };
				SortList srt_list = new SortList();
				for (int i = 0; i < sort_cols.Length; i++)
				{
					Sort sort = new Sort(sort_cols[i], SortOrder.ASC);
					srt_list.Add(sort);
				}
				srequest.SortBy(srt_list);
				// The filter and sort set above travel on srequest, not in the returned SQL.
				return new SelectResponse()
				{
					Result = sql,
					Status = ResponseStatus.Success,
					Message = "Card query sucessfully updated",
				};
			}
			else if (cardResponse.Status == ResponseStatus.Success && cardResponse.Result == null)
			{
				return SelectResponse.CreateErrorResponse("404", "Card view details are not found");
			}

			return SelectResponse.CreateErrorResponse("404", cardResponse.Message);
		}
		#endregion
	}
}
