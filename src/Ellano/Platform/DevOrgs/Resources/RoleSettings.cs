/*
 * Declares the permission keys for developer organisations, module types and modules as public
 * static fields. Every key comes from the same UniqueKey constructor call, and they differ only in
 * the final name string, which in each case repeats the field's own name. The fields are set by
 * the type's static initializer in the order written, so all fifteen exist before any one of them
 * is read. Forms, in the same namespace, reuses three of these names for web form keys. References
 * must therefore name the class to get the role setting rather than the form key.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.DevOrgs.Resources
{
    /// <summary>
    /// Permission keys for developer organisations, module types and modules. Each resource has
    /// five keys: Administrate, Create, Update, Delete and View. Every key is built from the same
    /// four KeyParameters and UniqueType.RoleSetting, so the trailing name string is the only thing
    /// that tells two keys apart. Renaming that string produces a different key from the one
    /// already stored or checked against elsewhere.
    /// </summary>
    public static class RoleSettings
    {
        /// <summary>
        /// The Administrate keys are listed alongside the individual Create/Update/Delete/View keys
        /// for each resource. Nothing here links them; any relationship between them is decided by
        /// the code that checks roles.
        /// </summary>
        public static UniqueKey AdministrateDevOrg = new UniqueKey(KeyParameters.Company, 
                                                          KeyParameters.ModuleType, 
                                                          KeyParameters.Module, 
                                                          KeyParameters.App, 
                                                          UniqueType.RoleSetting, 
                                                          "AdministrateDevOrg");
        /// <summary>
        /// Forms.CreateDevOrg carries the same name string with UniqueType.WebForm, so the
        /// permission to create an organisation and the form used for it are two separate keys that
        /// share a name.
        /// </summary>
        public static UniqueKey CreateDevOrg = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "CreateDevOrg");
        /// <summary>
        /// Forms declares no matching update key, so this name exists only with
        /// UniqueType.RoleSetting.
        /// </summary>
        public static UniqueKey UpdateDevOrg = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "UpdateDevOrg");
        /// <summary>
        /// None of the initializers reads another field, so moving a declaration changes no key's
        /// arguments.
        /// </summary>
        public static UniqueKey DeleteDevOrg = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "DeleteDevOrg");
        /// <summary>
        /// Being static, the key is created once for the type and every reader gets that same field
        /// value.
        /// </summary>
        public static UniqueKey ViewDevOrg = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "ViewDevOrg");
        /// <summary>
        /// Module type permissions follow the same pattern as the organisation ones, with only the
        /// name string changed.
        /// </summary>
        public static UniqueKey AdministrateModuleType = new UniqueKey(KeyParameters.Company, 
                                                          KeyParameters.ModuleType, 
                                                          KeyParameters.Module, 
                                                          KeyParameters.App, 
                                                          UniqueType.RoleSetting, 
                                                          "AdministrateModuleType");
        /// <summary>
        /// KeyParameters.ModuleType as the second argument does not make this a module type key:
        /// every key in the class passes it in that place, and only the name string marks the
        /// resource. Forms.CreateModuleType shares this name under UniqueType.WebForm.
        /// </summary>
        public static UniqueKey CreateModuleType = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "CreateModuleType");
        /// <summary>
        /// The duplicate-name check in the ModuleType request's ValidateAsync references none of
        /// these keys, so nothing declared here connects the update permission to that check.
        /// </summary>
        public static UniqueKey UpdateModuleType = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "UpdateModuleType");
        /// <summary>
        /// Its name string differs from DeleteModule only by the trailing Type, and that suffix
        /// alone keeps the two resources' delete keys apart.
        /// </summary>
        public static UniqueKey DeleteModuleType = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "DeleteModuleType");
        /// <summary>
        /// Closes the module type group; the next group repeats the same five verbs with Module in
        /// place of ModuleType.
        /// </summary>
        public static UniqueKey ViewModuleType = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "ViewModuleType");
        /// <summary>
        /// Module permissions follow the same pattern, with only the name string changed.
        /// </summary>
        public static UniqueKey AdministrateModule = new UniqueKey(KeyParameters.Company, 
                                                          KeyParameters.ModuleType, 
                                                          KeyParameters.Module, 
                                                          KeyParameters.App, 
                                                          UniqueType.RoleSetting, 
                                                          "AdministrateModule");
        /// <summary>
        /// KeyParameters.Module is the same third argument every key passes. Forms.CreateModule
        /// shares this name with UniqueType.WebForm.
        /// </summary>
        public static UniqueKey CreateModule = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "CreateModule");
        /// <summary>
        /// The string "UpdateModule" is the start of "UpdateModuleType", so these two keys are told
        /// apart only when names are compared whole.
        /// </summary>
        public static UniqueKey UpdateModule = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "UpdateModule");
        /// <summary>
        /// Shares its verb with DeleteDevOrg and DeleteModuleType; the resource part of the string
        /// alone separates the three delete keys.
        /// </summary>
        public static UniqueKey DeleteModule = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "DeleteModule");
        /// <summary>
        /// Last of the fifteen keys; a new resource would need its own five fields with distinct
        /// name strings.
        /// </summary>
        public static UniqueKey ViewModule = new UniqueKey(KeyParameters.Company,
                                                          KeyParameters.ModuleType,
                                                          KeyParameters.Module,
                                                          KeyParameters.App,
                                                          UniqueType.RoleSetting,
                                                          "ViewModule");

    }
}
