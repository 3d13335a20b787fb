using System;

namespace Ellano.Platform.Analytics.Enums
{
    /// <summary>
    /// Report Type Align for table column
    /// </summary>
    public enum ColumnAlign
    {
        /// <summary>
        /// Values start at 1, so 0 is not a valid alignment.
        /// </summary>
        Left = 1,
        Center = 2,
        Right = 3
    }
}
