namespace Ellano.Data.Enums
{
    /// <summary>
    /// to_char pattern of a formatted column; members other than Year and MonthName are written
    /// as their name.
    /// </summary>
    public enum Format
    {
        Year = 1,
        MonthName = 2,
    }
}
