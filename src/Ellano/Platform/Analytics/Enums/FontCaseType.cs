namespace Ellano.Platform.Analytics.Enums
{
    /// <summary>
    /// Report Type Font Case for table column
    /// </summary>
    public enum FontCaseType
    {
        /// <summary>
        /// Values start at 1; NoChange leaves the text case as is.
        /// </summary>
        NoChange = 1,
        UpperCase = 2,
        LowerCase = 3
    }
}
