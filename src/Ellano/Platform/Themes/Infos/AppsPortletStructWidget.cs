/*
 * Holds a list of structure designs and a list of portlet widgets, plus a flag for the app
 * structure. It is a plain container: the constructor and the public properties read and write the
 * same two backing properties, and the flag has its own field.
 */
using System.Collections.Generic;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Themes.Enums;
using Ellano.Core.Helpers;
using Ellano.Platform.Data;
using Ellano.Core.Helpers.Files;

namespace Ellano.Platform.Themes.Infos
{
    public class AppsPortletStructWidget
    {               
        public AppsPortletStructWidget()
        {
        }
        /// <summary>
        /// Private auto-properties that back portletstructure and portletwidget, so the constructor
        /// and the public setters write to the same place.
        /// </summary>
        private List<StructureDesign> _GetStructuredesign { get; set; }
        private List<PortletWidget> _GetportletWidgets { get; set; }
        private bool _IsAppStructEnable;
        
        /// <summary>
        /// Stores the two lists by reference as given, so later changes the caller makes to them
        /// show here. isAppStructEnable keeps its default false until set.
        /// </summary>
        public AppsPortletStructWidget(List<StructureDesign> getStructuredesign, 
                                        List<PortletWidget> getportletWidgets, 
                                        List<Dashboard> getdashboard)
        {
            _GetStructuredesign = getStructuredesign;
            _GetportletWidgets = getportletWidgets;
        }

        public List<StructureDesign> portletstructure
        {
            get {
                return _GetStructuredesign;
            }
            set {
                _GetStructuredesign = value;
            }
        }

        public List<PortletWidget> portletwidget
        {
            get
            {
                return _GetportletWidgets;
            }
            set {
                _GetportletWidgets = value;
            }
        }

        public bool isAppStructEnable
        {
            get { return _IsAppStructEnable; }
            set { _IsAppStructEnable = value; }
        }
    }
}
