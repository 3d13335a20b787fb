namespace Ellano.Platform.Forms.Enums
{
    /// <summary>
    /// Represents the different types of action providers.
    /// </summary>
    public enum ActionProviderType { FormActionProvider = 1, DocPropertyActionProvider = 2, ScanActionProvider = 3 }

    /// <summary>
    /// Represents the data type of a column.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Represents a string data type.
        /// </summary>
        String = 1,

        /// <summary>
        /// Represents an integer data type.
        /// </summary>
        Int = 2,

        /// <summary>
        /// Represents a big integer data type.
        /// </summary>
        BigInt = 3
    }

    /// <summary>
    /// Represents the default save setting options.
    /// </summary>
    public enum DefaultSaveSetting
    {
        /// <summary>
        /// Save option.
        /// </summary>
        Save = 1,

        /// <summary>
        /// Save and New option.
        /// </summary>
        SaveAndNew = 2,

        /// <summary>
        /// Save and Detail option.
        /// </summary>
        SaveAndDetail = 3
    }

    /// <summary>
    /// Represents the different types of DocProp action providers.
    /// </summary>
    public enum DocPropertyActionProvider
    {
        /// <summary>
        /// Specifies the pre-action provider.
        /// </summary>
        PreAction = 1,

        /// <summary>
        /// Specifies the post-action provider.
        /// </summary>
        PostAction = 2,

        /// <summary>
        /// Specifies both the pre-action and the post-action provider.
        /// </summary>
        Both = 3
    }

    /// <summary>
    /// Represents the different types of FormAction providers.
    /// </summary>
    public enum FormActionProvider
    {
        /// <summary>
        /// Specifies the pre-action provider.
        /// </summary>
        PreAction = 1,

        /// <summary>
        /// Specifies the post-action provider.
        /// </summary>
        PostAction = 2,

        /// <summary>
        /// Specifies the rule-action provider.
        /// </summary>
        RuleAction = 3,

        /// <summary>
        /// The post action's name where FormManager hands it the doc parameters and the request
        /// object (DocParameters, RequestObj), which the post-action providers read.
        /// </summary>
        EmailDocument = 2
    }

    /// <summary>
    /// Represents the status of a form property.
    /// </summary>
    public enum FormPropertyStatus
    {
        /// <summary>
        /// Added status.
        /// </summary>
        Added = 1,

        /// <summary>
        /// Saved status.
        /// </summary>
        Saved = 2
    }

    /// <summary>
    /// Represents the type of form.
    /// </summary>
    public enum FormType
    {
        /// <summary>
        /// No form type specified.
        /// </summary>
        None = 0,

        /// <summary>
        /// Edit form type.
        /// </summary>
        Edit = 1,

        /// <summary>
        /// Create form type.
        /// </summary>
        Create = 2,

        /// <summary>
        /// Both edit and create form types.
        /// </summary>
        Both = 3,
        Dynamic = 4
    }

    /// <summary>
    /// Represents the type of a property.
    /// </summary>
    public enum PropertyType
    {
        /// <summary>
        /// Represents a property.
        /// </summary>
        Property = 1,

        /// <summary>
        /// Represents a document type.
        /// </summary>
        DocType = 2,

        /// <summary>
        /// Represents a section.
        /// </summary>
        Section = 3,

        /// <summary>
        /// Represents an autocomplete text.
        /// </summary>
        AutoCompleteText = 4,

        /// <summary>
        /// Plain HTML, bound to no doc property.
        /// </summary>
        PlainHtml = 5,

        NormalProperty = Property,
        TextBox = Property,
        SectionProperty = Section
    }

    /// <summary>
    /// Represents the type of a section.
    /// </summary>
    public enum SectionType
    {
        /// <summary>
        /// Numbering starts at 1, so default(SectionType), which is 0, matches no named member. An
        /// unset field therefore reads as none of these kinds, not as Section.
        /// </summary>
        Section = 1,
        Radio = 2,
        Tab = 3,
        Checkbox = 4,
        Button = 5,
        HyperLink = 6,
        Label = 7,
        DropDown = 8,
        DatePicker = 9,
        /// <summary>
        /// Empty is the named value 10 and is distinct from the unnamed default 0. Testing for
        /// Empty does not catch an uninitialised value.
        /// </summary>
        Empty = 10,
        TagSection = 11,
        HiddenSection = 12,
        /// <summary>
        /// Every member has an explicit number, so moving members around does not change their
        /// values. A new member needs its own unused number, and the next free one is 14.
        /// </summary>
        TextBox = 13
    }

    /// <summary>
    /// Represents the different types of tag attributes.
    /// </summary>
    public enum TagShowType
    {
        /// <summary>
        /// Select2 tag show type.
        /// </summary>
        Select2 = 1,

        /// <summary>
        /// Checkbox tag show type.
        /// </summary>
        Checkbox = 2,

        Dropdown = 3
    }

    /// <summary>
    /// Represents the type of tag.
    /// </summary>
    public enum TagType
    {
        /// <summary>
        /// Manual tag type.
        /// </summary>
        Manual = 1,

        /// <summary>
        /// Automatic tag type.
        /// </summary>
        Automatic = 2
    }

    /// <summary>
    /// Represents the different types of validation.
    /// </summary>
    public enum ValidationType
    {
        /// <summary>
        /// No validation is performed.
        /// </summary>
        None = 0,

        /// <summary>
        /// Validation is performed automatically.
        /// </summary>
        Automation = 1,

        /// <summary>
        /// Validation is performed on the form.
        /// </summary>
        FormValidation = 2,

        // What a form validation does with its result (FormValidation.ValidationTypeId):
        // 1 sets form values from it, 2 refuses the save with the error message.
        Result = 1,
        Validation = 2
    }
}
