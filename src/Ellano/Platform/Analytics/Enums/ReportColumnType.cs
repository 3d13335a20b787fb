using System;

namespace Ellano.Platform.Analytics.Enums
{
    /// <summary>
    /// Report Column Type for table column
    /// </summary>
    public enum ReportColumnType
    {
        /// <summary>
        /// The only member and the only valid value.
        /// </summary>
        INTG = 1
    }
}
