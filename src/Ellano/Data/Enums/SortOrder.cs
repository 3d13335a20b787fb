namespace Ellano.Data.Enums
{
    /// <summary>
    /// Sort direction. Ascending and Descending keep their own values because their names are
    /// stored and compared as text; Sort.Order reports every ascending form as Asc and every
    /// descending form as Desc.
    /// </summary>
    public enum SortOrder
    {
        None = 0,
        Asc = 1,
        ASC = Asc,
        Desc = 2,
        DESC = Desc,
        Ascending = 3,
        Descending = 4,
        ASCENDING = 5,
        DESCENDING = 6,
    }
}
