namespace Ellano.Core.Helpers
{
    /// <summary>
    /// Export format of ExcelHelper.DataTabletoCsvAsync; the writer emits comma-separated text.
    /// </summary>
    public enum Format
    {
        CommaSeperatedValue = 1
    }
}
