/*
 * A list widget design: a template, header and JavaScript, with flags for search, sort and paging
 * and an optional group-by field.
 */
namespace Ellano.Platform.Themes.Providers
{
    public class ListWidgetDesign : BaseWidgetDesign
    {
        public string Icon { get; set; }
        public string TemplateText { get; set; }
        public string JS { get; set; }
        public string HeaderText { get; set; }
        public bool IsSearchable { get; set; }
        public bool IsSortable { get; set; }
        public bool IsPagination { get; set; }
        public string GroupBy { get; set; }
    }
}
