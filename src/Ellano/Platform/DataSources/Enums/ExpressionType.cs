namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the ExpressionType.
    /// </summary>
    public enum ExpressionType
    {
        /// <summary>
        /// The EqualTo expression.
        /// </summary>
        EqualTo = 1,

        /// <summary>
        /// The GreaterThan expression.
        /// </summary>
        GreaterThan = 2,

        /// <summary>
        /// The LessThan expression.
        /// </summary>
        LessThan = 3,

        /// <summary>
        /// The Between expression.
        /// </summary>
        Between = 4,

        /// <summary>
        /// The GreaterThanEqualTo expression.
        /// </summary>
        GreaterThanEqualTo = 5,

        /// <summary>
        /// The LessThanEqualTo expression.
        /// </summary>
        LessThanEqualTo = 6,

        /// <summary>
        /// The NotEqualTo expression.
        /// </summary>
        NotEqualTo = 7,

        /// <summary>
        /// The LessThanColumn expression.
        /// </summary>
        LessThanColumn = 8,

        /// <summary>
        /// The GreaterThanColumn expression.
        /// </summary>
        GreaterThanColumn = 9,

        /// <summary>
        /// The In expression.
        /// </summary>
        In = 10,

        /// <summary>
        /// The NotIn expression.
        /// </summary>
        NotIn = 11,

        /// <summary>
        /// The IsNull expression.
        /// </summary>
        IsNull = 12,

        /// <summary>
        /// The IsNotNull expression.
        /// </summary>
        IsNotNull = 13
    }
}
