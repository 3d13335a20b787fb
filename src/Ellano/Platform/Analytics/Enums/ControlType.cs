/*
 * Input control kinds a filter can use, numbered 1 to 6 with 0 unnamed.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum ControlType
    {
        AutoComplete = 1,
        Textbox = 2,
        Select2 = 3,
        CascadingAutocomplete = 4,
        Select2ToTree = 5,
        Tree = 6
    }
}
