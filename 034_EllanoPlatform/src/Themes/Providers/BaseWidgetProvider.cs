using System.Collections.Generic;

namespace Ellano.Platform.Themes.Providers
{
    /// <summary>
    /// Base for widget providers; subclasses override images and settings.
    /// </summary>
    public class BaseWidgetProvider
    {
        public virtual string ThumbImageUrl { get { return ""; } }

        public virtual string ImageUrl { get { return ""; } }

        /// <summary>
        /// Returns null, not an empty list, when not overridden, so callers must test for null.
        /// </summary>
        public virtual List<WidgetSetting> WidgetSettings { get {return null; } }
    }
}
