/*
 * Request model with the same properties as Favorite: a portlet name, widget and role names, page
 * identifiers, position and mandatory flag.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;
using static Ellano.Core.A;

namespace Ellano.Platform.Navigation.Requests
{
    public class FavoriteGroup : BaseRequest, IRequest
    {
        public string PortletName { get; set; }
        public List<string> Widgets { get; set; }
        public List<string> PortletRoles { get; set; }
        public string PageUniqueId { get; set; }
        public long InstalledPageId { get; set; }
        public int PortletIndex { get; set; }
        public bool IsMandatory { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {
            throw new NotImplementedException();
        }
    }
}
