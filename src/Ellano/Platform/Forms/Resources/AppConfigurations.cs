/*
 * Declares fourteen configuration keys for the forms module as public static fields. Each is a
 * UniqueKey built from the same four KeyParameters values, UniqueType.Configuration and a distinct
 * name string. Nothing here computes or changes them after they are built, so callers simply read
 * the fields.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Forms.Resources
{
    /// <summary>
    /// The keys are set by static field initializers, so each is built once, when the class's
    /// statics are initialized, and every reader shares that one instance.
    /// </summary>
    public static class AppConfigurations
    {
        /// <summary>
        /// The first four arguments are identical for every key in this class, so the final string
        /// is the only argument that tells these keys apart.
        /// </summary>
        public static UniqueKey FormsPermission = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "FormsPermission"
);
        public static UniqueKey FormNotifications = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "FormNotifications"
);
        /// <summary>
        /// The name string keeps the field's spelling, DeActiveteForm. RoleSettings declares a key
        /// with the same name but built with UniqueType.Role, so the two differ only in that type
        /// argument.
        /// </summary>
        public static UniqueKey DeActiveteForm = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "DeActiveteForm"
);
        public static UniqueKey EditForms = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "EditForms"
);
        public static UniqueKey CreateForms = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "CreateForms"
);
        /// <summary>
        /// This and EditFormBuilder pair with RoleSettings' CreateFormBuilder and
        /// UpdateFormBuilder, where the edit key is named UpdateFormBuilder rather than
        /// EditFormBuilder.
        /// </summary>
        public static UniqueKey CreateFormBuilder = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "CreateFormBuilder"
);
        public static UniqueKey EditFormBuilder = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "EditFormBuilder"
);
        public static UniqueKey Templates = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "Templates"
);
        public static UniqueKey CreateFormValidation = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "CreateFormValidation"
);
        /// <summary>
        /// Here the middle validation key is EditFormValidation, while RoleSettings names its
        /// counterpart UpdateFormValidation.
        /// </summary>
        public static UniqueKey EditFormValidation = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "EditFormValidation"
);
        public static UniqueKey DeleteFormValidation = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "DeleteFormValidation"
);
        public static UniqueKey DuplicateForm = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "DuplicateForm"
);
        /// <summary>
        /// Export and Import here use shorter names than RoleSettings' ExportForm and ImportForm,
        /// so these keys differ from the role keys in name as well as in type.
        /// </summary>
        public static UniqueKey Export = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "Export"
);
        public static UniqueKey Import = new UniqueKey(
    KeyParameters.Company,
    KeyParameters.ModuleType,
    KeyParameters.Module,
    KeyParameters.App,
    UniqueType.Configuration,
    "Import"
);
    }
}
