/*
 * Base class whose virtual properties give widget providers default image URLs and settings, which
 * subclasses can override.
 */
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Navigation.Data;
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Platform;
using Ellano.Platform.AppCenter.Records;
using Ellano.Platform.Navigation.Enums;
using Ellano.Platform.Navigation.Managers;
using Ellano.Platform.Navigation.Requests;

namespace Ellano.Platform.Navigation.Providers
{
    public class BaseWidgetProvider
    {
        public virtual string ThumbImageUrl { get { return ""; } }
        public virtual string ImageUrl { get { return ""; } }
        /// <summary>
        /// The default is null rather than an empty list, so code that reads it should test for
        /// null before iterating.
        /// </summary>
        public virtual List<WidgetSetting> WidgetSettings { get { return null; } }
    }
}
