/*
 * A report widget design that adds no members to BaseWidgetDesign.
 */
namespace Ellano.Platform.Themes.Providers
{
    public class ReportWidgetDesign : BaseWidgetDesign
    {


    }

}
