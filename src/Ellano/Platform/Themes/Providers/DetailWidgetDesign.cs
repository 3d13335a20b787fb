/*
 * A widget design with an icon and a list of label/value property rows.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Themes.Providers
{
    public class DetailWidgetDesign : BaseWidgetDesign
    {
        public string Icon { get; set; }
        public List<DetailWidgetProperties> WidgetProperties { get; set; }
    }
}
