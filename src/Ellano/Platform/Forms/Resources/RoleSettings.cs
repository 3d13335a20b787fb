/*
 * Declares sixteen role keys for the forms module as static UniqueKey fields. They are built like
 * the keys in AppConfigurations but with UniqueType.Role. Fifteen of them pass the same four
 * KeyParameters values and differ only in the final name string. ViewSource is the exception: it
 * passes its own name literal where the others pass KeyParameters.App.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Forms.Resources
{
    /// <summary>
    /// Several names here repeat names in AppConfigurations: DeActiveteForm, EditForms,
    /// CreateFormBuilder, CreateFormValidation and DeleteFormValidation. Each such pair differs
    /// only in its UniqueType argument.
    /// </summary>
    public static class RoleSettings
    {
        /// <summary>
        /// Every key passes the same Company, ModuleType and Module values, and all but ViewSource
        /// also pass KeyParameters.App, so for those the final string is the only distinguishing
        /// argument.
        /// </summary>
        public static UniqueKey ViewForms = new UniqueKey(
     KeyParameters.Company,
     KeyParameters.ModuleType,
     KeyParameters.Module,
     KeyParameters.App,
     UniqueType.Role,
     "ViewForms"
 );
        public static UniqueKey AdministrateForms = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "AdministrateForms"
);
        /// <summary>
        /// The name string matches the field's spelling, DeActiveteForm, exactly as in
        /// AppConfigurations.
        /// </summary>
        public static UniqueKey DeActiveteForm = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "DeActiveteForm"
);
        public static UniqueKey CreateForm = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "CreateForm"
);
        public static UniqueKey UpdateForm = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "UpdateForm"
);
        public static UniqueKey DeleteForm = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "DeleteForm"
);
        public static UniqueKey ImportForm = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "ImportForm"
);
        public static UniqueKey ExportForm = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "ExportForm"
);
        /// <summary>
        /// This class defines EditForms alongside UpdateForm and ManageForms, so each of these is a
        /// separate key with its own name string.
        /// </summary>
        public static UniqueKey EditForms = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "EditForms"
);
        public static UniqueKey ManageForms = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "ManageForms"
);
        public static UniqueKey CreateFormBuilder = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "CreateFormBuilder"
);
        /// <summary>
        /// The configuration counterpart of this key is named EditFormBuilder, not
        /// UpdateFormBuilder.
        /// </summary>
        public static UniqueKey UpdateFormBuilder = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "UpdateFormBuilder"
);
        public static UniqueKey CreateFormValidation = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "CreateFormValidation"
);
        /// <summary>
        /// The configuration counterpart of this key is named EditFormValidation.
        /// </summary>
        public static UniqueKey UpdateFormValidation = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "UpdateFormValidation"
);
        public static UniqueKey DeleteFormValidation = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Role,
    "DeleteFormValidation"
);
        /// <summary>
        /// The fourth argument here is the literal "ViewSource" instead of KeyParameters.App, so
        /// this key can differ from the others in that position as well as in its name.
        /// </summary>
        public static UniqueKey ViewSource = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    "ViewSource",
    UniqueType.Role,
    "ViewSource"
);
    }
}
