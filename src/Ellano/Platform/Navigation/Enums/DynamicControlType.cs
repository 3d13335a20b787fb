/*
 * Numbers the input control kinds from 1 to 7; an unset value is 0, which names no member.
 */
namespace Ellano.Platform.Navigation.Enums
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
