/*
 * Report output formats PDF, Word and Excel, numbered from 1, so 0 has no name.
 */
namespace Ellano.Extensions.Analytics.Enums
{
    public enum ReportFormat
    {
        PDF =1,
        Word =2,
        Excel = 3
    }
}
