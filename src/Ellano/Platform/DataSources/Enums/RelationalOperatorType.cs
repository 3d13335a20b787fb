namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the RelationalOperatorTypes
    /// </summary>
    public enum RelationalOperatorType
    {
        /// <summary>
        /// Represents the Equal
        /// </summary>
        Equal = 1,

        /// <summary>
        /// Represents the NotEqual
        /// </summary>
        NotEqual = 2,

        /// <summary>
        /// Represents the In
        /// </summary>
        In = 3,

        /// <summary>
        /// Represents the NotIn
        /// </summary>
        NotIn = 4,

        /// <summary>
        /// Represents the BeginsWith
        /// </summary>
        BeginsWith = 5,

        /// <summary>
        /// Represents the DoesNotBeginsWith
        /// </summary>
        DoesNotBeginsWith = 6,

        /// <summary>
        /// Represents the Contains
        /// </summary>
        Contains = 7,

        /// <summary>
        /// Represents the DoesNotContains
        /// </summary>
        DoesNotContains = 8,

        /// <summary>
        /// Represents the Ends
        /// </summary>
        Ends = 9,

        /// <summary>
        /// Represents the DoesNotEndsWith
        /// </summary>
        DoesNotEndsWith = 10,

        /// <summary>
        /// Represents the IsEmpty
        /// </summary>
        IsEmpty = 11,

        /// <summary>
        /// Represents the IsNotEmpty
        /// </summary>
        IsNotEmpty = 12,

        /// <summary>
        /// Represents the IsNull
        /// </summary>
        IsNull = 13,

        /// <summary>
        /// Represents the IsNotNull
        /// </summary>
        IsNotNull = 14
    }
}
