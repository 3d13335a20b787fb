namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the ExecutionType
    /// </summary>
    public enum ExecutionType
    {
        /// <summary>
        /// The None in ExecutionType
        /// </summary>
        None = 0,

        /// <summary>
        /// The Method in ExecutionType
        /// </summary>
        Method = 1,

        /// <summary>
        /// Represents the Report in ExecutionType
        /// </summary>
        Report = 2,

        /// <summary>
        /// Represents the Form in ExecutionType
        /// </summary>
        Form = 3,

        /// <summary>
        /// Represents the FlatTable in ExecutionType
        /// </summary>
        FlatTable = 4,

        /// <summary>
        /// Represents the PostData in ExecutionType
        /// </summary>
        PostData = 5,

        /// <summary>
        /// Represents the ReportJson in ExecutionType
        /// </summary>
        ReportJson = 6,

        DataApi = Method,
        MetaQuery = 7,
        Script = 8
    }
}
