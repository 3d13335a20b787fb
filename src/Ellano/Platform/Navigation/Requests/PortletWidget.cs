/*
 * Places one widget in one portlet, with its position in the lowercase index property, a ViewAll
 * flag and display text. Access rules come as four lists: roles and stages, each in both portlet
 * and widget form.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    public class PortletWidget : BaseRequest, IRequest
    {
        public long PortletWidgetId { get; set; }
        public long PortletId { get; set; }
        public long WidgetId { get; set; }
        public string WidgetUniqueId { get; set; }
        public int index { get; set; }
        public bool ViewAll { get; set; }
        public string DisplayText { get; set; }
        public List<PortletRole> PortletRoles { get; set; }
        public List<PortletStage> PortletStages { get; set; }
        public List<WidgetRole> WidgetRoles { get; set; }
        public List<WidgetStage> WidgetStages { get; set; }
    }
}
