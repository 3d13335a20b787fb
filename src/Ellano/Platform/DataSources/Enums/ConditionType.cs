namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the ConditionType.
    /// </summary>
    public enum ConditionType
    {
        /// <summary>
        /// The And denotes conditions needs to be joined with And operator.
        /// </summary>
        And = 1,

        /// <summary>
        /// The Or denotes conditions needs to be joined with Or operator.
        /// </summary>
        Or = 2
    }
}
