namespace Ellano.Data.Enums
{
    /// <summary>
    /// Enum representing options of how to perform a Like operation. Typically used for queries and searching.
    /// </summary>
    [Flags]
    public enum SqlLikes
    {
        /// <summary>
        /// Indicates that the value being checked should be checked to see if it starts with the value in the database.
        /// </summary>
        StartsWith = 1,

        /// <summary>
        /// Indicates that the value being checked should be checked to see if it ends with the value in the database.
        /// </summary>
        EndsWith = 2,
        /// <summary>
        /// Indicates that the value being checked should be checked to see if it exactly matches with the value in the database.
        /// </summary>
        Exact = 4,

        /// <summary>
        /// Indicates that the value being checked should be checked to see if it exists anywhere in the database column. 
        /// </summary>
        AnyWhere = StartsWith + EndsWith,

        /// <summary>
        /// Short names for StartsWith and EndsWith.
        /// </summary>
        Start = StartsWith,
        End = EndsWith
    }
}
