/*
 * Carries a saved search template for an installed page: its name and TemplateText, with Roles and
 * Users as plain strings and creation and update audit fields. Unlike most requests here, its ids
 * and audit user fields are int, not long.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    public class SearchTemplate : BaseRequest, IRequest
    {
        public int SearchTemplateId { get; set; }
        public string SearchTemplateName { get; set; }
        public int InstalledPageId { get; set; }
        public string Roles { get; set; }
        public string Users { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }
        public int LastUpdatedBy { get; set; }
        public DateTime LastUpdatedDate { get; set; }
        public int StatusId { get; set; }
        public string TemplateText { get; set; }
    }
}
