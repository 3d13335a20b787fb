/*
 * Kinds of input control numbered 1 to 7, so zero has no name.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum DynamicControlType
    {
        Custom = 1,
        Textbox = 2,
        DropDown = 3,
        AutoComplete = 4,
        Checkbox = 5,
        CheckboxGroup = 6,
        RadioButton = 7
    }

}
