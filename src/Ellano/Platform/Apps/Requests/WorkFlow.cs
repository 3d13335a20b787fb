/*
 * Carries a workflow's name, description, short code and owning installed app, its stage ids as
 * one string, and its active, deleted and public flags.
 */
using System;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Requests
{
    [Serializable()]
    public class WorkFlow : BaseRequest, IRequest
    {
        public long WorkFlowId { get; set; }
        public string WorkFlowName { get; set; }
        public string Description { get; set; }
        public string ShortCode { get; set; }
        public long InstalledAppId { get; set; }
        public string StageIds { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsPublic { get; set; }
        public string Lobs { get; set; }
        /// <summary>
        /// Returns a new, empty ActionResponse and performs no checks on any field.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }
    }
}
