/*
 * Validates a series format before it is saved. ValidateAsync loads the parent series and its
 * other formats, excluding this SeriesFormatId. It collects errors for missing format text, a
 * duplicate name, a missing {{SN}} token and a date range that overlaps another format. It returns
 * a success response only when no error was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Series.Infos;
using Ellano.Data.Expressions;
using Ellano.Platform.Series.Managers;
using Ellano.Dependency;
using Ellano.Core.Helpers;

namespace Ellano.Platform.Series.Requests
{
    [Serializable]
    public class SeriesFormat : BaseRequest
    {
        public long SeriesFormatId { get; set; }
        public long SeriesId { get; set; }
        public int StartingNumber { get; set; }
        public string SeriesFormatName { get; set; }
        public int NumberSize { get; set; }
        public string NumberPrefix { get; set; }
        public int? LastNumber { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public bool IsToDateUndefined { get; set; }


        public ActionResponse Validate(ActionRequest request)
		{
			return null;
		}

		public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
		{
			ActionResponse result = new ActionResponse();
			var errors = new List<string>();
			SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
			var manager = DependencyConfig.Resolve<ISeriesManager>();
			var seriesinfo = await manager.GetSeriesAsync(srequest, SeriesId);
			// The filter is added after the series is fetched, so it only narrows the format list
			// to formats other than this one.
			srequest.Filter(srequest.Filter() & !Exp.Eq(Infos.SeriesFormat.Property.SeriesFormatId.ToString(), SeriesFormatId));
			var seriesformatinfos = await manager.GetSeriesFormatsAsync(srequest, SeriesId);
			if (!seriesinfo.Result.ManualNumbering && !seriesinfo.Result.IsRandom && string.IsNullOrEmpty(SeriesFormatName))
			{
				errors.Add("Please enter Series Format");
			}
			if (seriesformatinfos.Result.Count > 0 && seriesformatinfos.Result.Any(a => a.seriesformat == SeriesFormatName && a.SeriesFormatId != SeriesFormatId))
			{
				errors.Add("SeriesFormat Already Exists");
			}
			// A null LastNumber makes the comparison false, so the {{SN}} token is demanded only
			// when LastNumber has a value of zero or more.
			if (!seriesinfo.Result.ManualNumbering && !seriesinfo.Result.IsRandom && LastNumber >= 0 && !(SeriesFormatName ?? "").Contains("{{SN}}"))
			{
				errors.Add("SeriesFormat Must Contains {{SN}} - Token");
			}

			// dtMiddle is the midpoint of the new range: a range from day 0 to day 10 has a
			// difference of 10 and a midpoint of day 5. Ranges of zero or one day, or reversed
			// ranges, use FromDate instead.
			int dayDiff = Convert.ToInt32((ToDate.Date - FromDate.Date).Days);
			bool isFormatExists = false;
			//if fromdate or todate time period lies within the existing series then doesn't save or update!!
			DateTime dtMiddle;
			if (dayDiff > 1)
			{
				dtMiddle = FromDate.Date.AddDays(Convert.ToInt32((ToDate.Date - FromDate.Date).Days) / 2);
			}
			else
			{
				dtMiddle = FromDate.Date;
			}


			for (int i = 0; i < seriesformatinfos.Result.Count; i++)
			{
				// An existing format conflicts if it contains the midpoint, or if its FromDate or
				// its ToDate falls inside the new range; any single conflict sets isFormatExists.
				bool dtMiddleComparision = dtMiddle >= seriesformatinfos.Result[i].FromDate.Date && dtMiddle <= seriesformatinfos.Result[i].ToDate.Date ? true : false;
				bool fromdateComparision = FromDate.Date <= seriesformatinfos.Result[i].FromDate.Date && ToDate.Date >= seriesformatinfos.Result[i].FromDate.Date ? true : false;
				bool todateComparision = FromDate.Date <= seriesformatinfos.Result[i].ToDate.Date && ToDate.Date >= seriesformatinfos.Result[i].ToDate.Date ? true : false;
				if (dtMiddleComparision)
				{
					isFormatExists = true;
				}
				else if (fromdateComparision)
				{
					isFormatExists = true;
				}
				else if (todateComparision)
				{
					isFormatExists = true;
				}
			}

			if (isFormatExists)
			{
				errors.Add(" Time Period Matches with Existing SeriesFormat in this Series");
			}


			if (errors.Count == 0)
			{
				result = ActionResponse.CreateSuccessResponse("Success");
			}
			else
			{
				result = ActionResponse.CreateErrorResponse("Error", errors);
			}

			return result;
		}

    }
}
