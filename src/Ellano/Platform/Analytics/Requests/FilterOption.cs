/*
 * Holds one option of a filter: its operator given both as an id and as an ExpOp value, an option
 * name, two values, a value name and a stage flag.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    public class FilterOption: BaseRequest, IRequest
    {
        public long FilterOptionId { get; set; }

        public long FilterId { get; set; }

        public int ExpOptId { get; set; }

        public ExpOp ExpOptName { get; set; }

        public string OptionName { get; set; }

        public string OptionValue1 { get; set; }

        public string OptionValueName { get; set; }

        public string OptionValue2 { get; set; }

        public bool IsStage { get; set; }

        /// <summary>
        /// Always succeeds, without looking at any field.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
