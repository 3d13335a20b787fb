/*
 * Maps a common filter onto one widget column: it links CommonFilterId to a widget by id and
 * unique id, and names the mapped column, an expression operator id and an index.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform;
using System;
using System.Linq.Expressions;
using Ellano.Data;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class CommonFilterColumn : BaseRequest, IRequest
    {
        public long CommonFilterColumnId { get; set; }

        public long CommonFilterId { get; set; }

        public long WidgetId { get; set; }

        public string WidgetUniqueId { get; set; }

        public string MappedColumn { get; set; }

        public int ExpOptId { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Accepts every instance, returning success with no data whatever the fields hold.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success", null);
        }
    }
}
