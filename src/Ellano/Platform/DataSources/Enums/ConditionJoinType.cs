namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the ConditionJoinTypes
    /// </summary>
    public enum ConditionJoinType
    {
        /// <summary>
        /// Represents the And
        /// </summary>
        And = 1,

        /// <summary>
        /// Represents the Or
        /// </summary>
        Or = 2
    }
}
