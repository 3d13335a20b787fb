namespace Ellano.Platform.Analytics.Enums
{
    /// <summary>
    /// The short names are operator codes, with eq as 0 and so the default; the negated forms
    /// follow their positive forms.
    /// </summary>
    public enum WhereOperation
    {
        /// <summary>
        /// Equals
        /// </summary>
        eq = 0,

        /// <summary>
        /// Not equals
        /// </summary>
        ne = 1,

        /// <summary>
        /// Less than
        /// </summary>
        lt = 2,

        /// <summary>
        /// Less than or equals to
        /// </summary>
        le = 3,

        /// <summary>
        /// Greater than
        /// </summary>
        gt = 4,

        /// <summary>
        /// Greater than or equals to
        /// </summary>
        ge = 5,

        /// <summary>
        /// Begins with
        /// </summary>
        bw = 6,

        /// <summary>
        /// Does not begin with
        /// </summary>
        bn = 7,

        /// <summary>
        /// Ends with
        /// </summary>
        ew = 8,

        /// <summary>
        /// Does not end with
        /// </summary>
        en = 9,

        /// <summary>
        /// Contains
        /// </summary>
        cn = 10,

        /// <summary>
        /// Does not contain
        /// </summary>
        nc = 11,
    }
}
