/*
 * Supplies fallback values for every widget property through virtual getters that subclasses
 * override to describe a concrete widget. The getters hold no state, so a provider that overrides
 * nothing reports empty strings, nulls, false, a new empty list and zero-valued enums.
 */
using System.Collections.Generic;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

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

        public virtual string Assembly { get { return ""; } }
        public virtual string Description { get { return ""; } }
        /// <summary>
        /// Icon and IsFilterable are the only text properties that default to null rather than an
        /// empty string, so callers need a null test for them.
        /// </summary>
        public virtual string Icon { get { return null; } }
        public virtual string FilePath { get { return ""; } }
        public virtual string IconName { get { return ""; } }
        public virtual bool IsMandatory { get { return false; } }
        public virtual string Title { get { return ""; } }
        public virtual UniqueKey ReportUniqueId { get { return null; } }
        public virtual string Parameter { get { return ""; } }
        public virtual string LinkUrl { get { return ""; } }
        /// <summary>
        /// Each read builds a new empty list, so changes to a returned list are not seen by later
        /// reads.
        /// </summary>
        public virtual List<UniqueKey> AppProviders { get { return new List<UniqueKey>(); } }
        public virtual UniqueKey UniqueKey { get { return null; } }
        public virtual string IsFilterable { get { return null; } }
        /// <summary>
        /// default gives the enum value zero, which may not match any named member.
        /// </summary>
        public virtual WidgetFormat WidgetFormat { get { return default; } }
        public virtual WidgetType WidgetType { get { return default; } }
        public virtual ColumnWidth Width { get { return default; } }
        public virtual string WidgetLayoutUniqueName { get { return ""; } }
        public virtual string WidgetDesignName { get { return ""; } }
        public virtual string Js { get { return ""; } }
    }
}
