/*
 * Validates a request to create or edit a number series before it is saved. ValidateAsync gathers
 * every failed rule into one list instead of stopping at the first. The rules cover the name, the
 * format text and its {{SN}} token, NumberSize and NumberPrefix, and the name must be unique for
 * the AppKeyId. Uniqueness is checked through an ISeriesManager resolved from the dependency
 * container. CreateSeriesFormat carries the single format whose SeriesFormat and LastNumber drive
 * the format checks.
 */
using Ellano.Platform.Data;
using Ellano.Dependency;
using Ellano.Platform.Series.Managers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Series.Requests
{
    [Serializable]
    public class CreateSeries : BaseRequest
    {
        public long SeriesId { get; set; }

        public string SeriesName { get; set; }

        public string Description { get; set; }

        public int StartingNumber { get; set; }

        public string SeriesFormat { get; set; }

        public int NumberSize { get; set; }

        public string NumberPrefix { get; set; }

        public long AppKeyId { get; set; }

        public bool ManualNumbering { get; set; }

        public string Companies { get; set; }

        public string Branches { get; set; }

        public CreateSeriesFormat CreateSeriesFormat { get; set; }

        public List<CreateSeriesFormat> SeriesFormats { get; set; }

        public long InstalledAppId { get; set; }

        public bool IsRandom { get; set; }

        public int SeriesType { get; set; }

        /// <summary>
        /// The synchronous Validate performs no checks and returns null; all rules are in
        /// ValidateAsync.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }

        /// <summary>
        /// The caller must supply request.Transaction and request.Identity, since the name lookup
        /// below uses both. Every rule runs even after an earlier one fails, so the response lists
        /// all problems at once.
        /// </summary>
        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            List<string> errors = new List<string>();
            if (string.IsNullOrEmpty(SeriesName))
            {
                errors.Add("Please enter series name");
            }

            // Only new series with automatic, non-random numbering must contain the {{SN}} token.
            // A null CreateSeriesFormat skips the check, and a null format counts as empty. A null
            // LastNumber makes the comparison false, which skips the check.
            bool missingNumberToken = SeriesId == 0 && !ManualNumbering && !IsRandom && (CreateSeriesFormat?.LastNumber >= 0) && !((CreateSeriesFormat.SeriesFormat ?? string.Empty).Contains("{{SN}}"));
            if (missingNumberToken)
            {
                errors.Add("SeriesFormat Must Contains {{SN}} - Token");
            }

            // This uses the same new, automatic and non-random conditions as the token check, but
            // a null CreateSeriesFormat counts as missing here. For example, an empty SeriesFormat
            // with LastNumber 0 fails both checks, so both messages are returned.
            bool missingSeriesFormat = SeriesId == 0 && !ManualNumbering && !IsRandom && string.IsNullOrEmpty(CreateSeriesFormat?.SeriesFormat);
            if (missingSeriesFormat)
            {
                errors.Add("Please enter Series Format");
            }

            // Only values above 9 are rejected, so 9 passes and 10 fails.
            bool numberSizeTooLarge = NumberSize > 9;
            if (numberSizeTooLarge)
            {
                errors.Add("Number size cannot be greater than 9");
            }

            // An empty prefix is replaced with "0" on this object, so validation changes the
            // request itself. A one-character prefix such as "X" passes, and "AB" is an error.
            bool noNumberPrefix = string.IsNullOrEmpty(NumberPrefix);
            if (noNumberPrefix)
            {
                NumberPrefix = "0";
            }
            else
            {
                bool numberPrefixTooLong = NumberPrefix.Length > 1;
                if (numberPrefixTooLong)
                {
                    errors.Add("Number prefix should be a single charecter");
                }
            }

            ISeriesManager manager = DependencyConfig.Resolve<ISeriesManager>();
            // The lookup request carries the caller's Transaction and Identity.
            SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
            SelectResponse<Ellano.Platform.Series.Infos.Series> seriesInfo = await manager.GetSeriesAsync(srequest, AppKeyId, SeriesName);
            // The name counts as taken only when the match belongs to another series. When editing
            // series 5, a match with SeriesId 5 passes and one with SeriesId 7 fails; for a new
            // series (SeriesId 0), any match fails.
            bool nameTaken = seriesInfo.Result != null && seriesInfo.Result.SeriesId != this.SeriesId;
            if (nameTaken)
            {
                errors.Add("Series Name already exists");
            }

            bool isValid = errors.Count == 0;
            if (isValid)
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

    /// <summary>
    /// Holds one format entry of a series, including its number formatting and the FromDate–ToDate
    /// range it applies to.
    /// </summary>
    public class CreateSeriesFormat
    {
        public long SeriesFormatId { get; set; }

        public long SeriesId { get; set; }

        public int StartingNumber { get; set; }

        /// <summary>
        /// Nullable: when null, ValidateAsync skips the {{SN}} token check.
        /// </summary>
        public int? LastNumber { get; set; }

        public string SeriesName { get; set; }

        public string SeriesFormat { get; set; }

        public int NumberSize { get; set; }

        public string NumberPrefix { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public bool IsToDateUndefined { get; set; }
    }
}
