/*
 * Holds shared identifier constants for the forms area. These are static UniqueKey fields naming
 * controls, forms, data lists, widgets and reports, plus a table of data type labels mapped to CLR
 * type names and a set of process-wide counters. Every key is built the same way, from the four
 * KeyParameters values, a UniqueType giving the kind of item, and a name string. Each class builds
 * its fields once, when it is first used, and no field is readonly, so any code can replace a
 * value at run time.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Forms.Resources;


/// <summary>
/// Keys for form control kinds. Each pairs UniqueType.Control with a name string equal to the
/// field's own name, so Table gives "Table" and MultiSelectList gives "MultiSelectList".
/// </summary>
public static class Controls
{
    /// <summary>
    /// One comma-separated static field statement builds every key in textual order when Controls
    /// is first used, reading KeyParameters only at that moment. To add a control kind, append
    /// another entry before the closing semicolon with the same four KeyParameters arguments and
    /// UniqueType.Control. A later change to KeyParameters does not reach keys that were already
    /// built.
    /// </summary>
    public static UniqueKey
    Table =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Table"),
    Color =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Color"),
    Series =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Series"),
    AutoComplete =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "AutoComplete"),
    Button =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Button"),
    CheckBox =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "CheckBox"),
    DropDown =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "DropDown"),
    CascadingAutocomplete =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "CascadingAutocomplete"),
    File =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "File"),
    FileDragNDrop =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "FileDragNDrop"),
    ImagePicker =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "ImagePicker"),
    Label =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Label"),
    PasswordBox =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "PasswordBox"),
    RadioBox =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "RadioBox"),
    Reset =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Reset"),
    Submit =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Submit"),
    TextArea =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "TextArea"),
    TextBox =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "TextBox"),
    Scan =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Scan"),
    NumberBox =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "NumberBox"),
    Tag =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Tag"),
    TagTabulator =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "TagTabulator"),
    LobWiseTag =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "LobWiseTag"),
    DatePicker =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "DatePicker"),
    TimePicker =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "TimePicker"),
    Address =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Address"),
    HiddenField =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "HiddenField"),
    TextEditor =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "TextEditor"),
    Subform =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Subform"),
    TaskDuration =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "TaskDuration"),
    FolderUpload =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "FolderUpload"),
    AddressAddSource =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "AddressAddSource"),
    PolicyItemDetails =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "PolicyItemDetails"),
    Location =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Location"),
    Template =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Template"),
    Summernote =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Summernote"),
    PhoneNumber =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "PhoneNumber"),
    InternationalPhone =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "InternationalPhone"),
    Select2 =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Select2"),
    ColorPicker =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "ColorPicker"),
    Wallet =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "Wallet"),
    MultiSelectList =
        new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
            UniqueType.Control, "MultiSelectList");
}


/// <summary>
/// Maps data type labels to full CLR type names in the same form that Type.FullName returns. These
/// are plain strings, not Type objects.
/// </summary>
public static class DataTypes
{
    /// <summary>
    /// String and Text both map to "System.String", so a type name cannot be traced back to a
    /// single label. Integer and Long map to the 32-bit and 64-bit integer types.
    /// </summary>
    public static string
        String = "System.String",
        DateTime = "System.DateTime",
        Integer = "System.Int32",
        Long = "System.Int64",
        Text = "System.String",
        Decimal = "System.Decimal",
        Boolean = "System.Boolean",
        Byte = "System.Byte",
        Object = "System.Object";
}


/// <summary>
/// Keys for built-in forms, each pairing UniqueType.Form with a name string.
/// </summary>
public static class Forms
{
    /// <summary>
    /// Most names match their field names, but CreateEmployeeLeverageDetails is built with
    /// "EmployeeLeverageDetails", so deriving a key name from this field's name gives a different
    /// key. Createsettingtype keeps its lower-case spelling in both the field and the string.
    /// </summary>
    public static UniqueKey
        CreateEmployee =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateEmployee"),
        EditTagsForEmployee =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "EditTagsForEmployee"),
        EditEmployee =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "EditEmployee"),
        CreateEmployeeLeverageDetails =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "EmployeeLeverageDetails"),
        CreateApp =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateApp"),
        CreateAppPermission =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateAppPermission"),
        CreateAppConfigurations =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateAppConfigurations"),
        CreateForm =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateForm"),
        CreateFormBuilder =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateFormBuilder"),
        CreateStage =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateStage"),
        CreateFormValidation =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateFormValidation"),
        CreateManipulationSettings =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateManipulationSettings"),
        CreateAppSyncSettings =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateAppSyncSettings"),
        CreateDomain =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateDomain"),
        Createsettingtype =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "Createsettingtype"),
        CreateDomainSettings =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Form, "CreateDomainSettings");
}


/// <summary>
/// Keys for data lists, using UniqueType.DataList. The class is not static, but it has only static
/// members, so an instance carries no data of its own.
/// </summary>
public class DataLists
{
    /// <summary>
    /// FormsDatalist is built with the name "Forms", not its field name. FormValidation uses the
    /// same name string as Widgets.FormValidation and Reports.FormValidation, so only the
    /// UniqueType argument tells the three keys apart.
    /// </summary>
    public static UniqueKey
        FormsDatalist =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.DataList, "Forms"),
        FormValidation =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.DataList, "FormValidation");
}


/// <summary>
/// Keys for widgets, using UniqueType.Widget. FormBuilder and FormValidation reuse names also found
/// under Reports and DataLists, and only the kind separates them.
/// </summary>
public class Widgets
{
    /// <summary>
    /// Here every name string equals its field name; for example DocTypes gives "DocTypes".
    /// </summary>
    public static UniqueKey
        FormDetails =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Widget, "FormDetails"),
        FormBuilder =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Widget, "FormBuilder"),
        FormValidation =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Widget, "FormValidation"),
        FormBuilderReport =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Widget, "FormBuilderReport"),
        DocTypes =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Widget, "DocTypes");
}

/// <summary>
/// Keys for reports, using UniqueType.Rep.
/// </summary>
public class Reports
{
    /// <summary>
    /// SourceReport passes the literal "SourceReport" as its fourth argument, where every other key
    /// in this file passes KeyParameters.App. It is the one key whose app part is fixed rather than
    /// taken from the shared parameters.
    /// </summary>
    public static UniqueKey
        FormBuilder =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Rep, "FormBuilder"),
        FormValidation =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App,
                UniqueType.Rep, "FormValidation"),
        SourceReport =
            new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, "SourceReport",
                UniqueType.Rep, "SourceReport");
}

#region

/// <summary>
/// Process-wide static counters and a cache key shared by every caller. They take the values shown
/// when Variables is first used and keep whatever was last written for the life of the process;
/// nothing in this file changes them.
/// </summary>
public static class Variables
{
    /// <summary>
    /// CachedForms starts at zero. As an int it wraps around past int.MaxValue under unchecked
    /// arithmetic.
    /// </summary>
    public static int CachedForms = 0;
    /// <summary>
    /// Both retrieval-time fields start at zero, and their int type fixes no time unit.
    /// </summary>
    public static int FormRetrivalTime = 0;
    public static int MaxFormRetrivalTime = 0;
    /// <summary>
    /// FormRequestCount is a long, unlike the int fields beside it, so it can count beyond
    /// int.MaxValue (2,147,483,647).
    /// </summary>
    public static long FormRequestCount = 0;
    /// <summary>
    /// This is a plain string rather than a UniqueKey, and any code that reads it sees a
    /// reassignment.
    /// </summary>
    public static string CacheUniqueKey = "Forms";
}

#endregion
