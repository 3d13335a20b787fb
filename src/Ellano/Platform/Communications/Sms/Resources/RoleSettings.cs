/*
 * Defines role setting keys for viewing reports, administering SMS, and creating, updating,
 * deleting and viewing SMS. Each is built with the RoleSetting type from the SMS key parameters,
 * and only ViewSms changes its app part.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Sms.Resources
{
    public static class RoleSettings
    {
        #region Actions


        /// <summary>
        /// The key text ViewReport has no SMS prefix; the module and app parts are what tie it to
        /// SMS.
        /// </summary>
        public static UniqueKey ViewReport = new UniqueKey(
            key: "ViewReport",
            company: KeyParameters.Company,
            type: UniqueType.RoleSetting,
            module: KeyParameters.Module,
            app: KeyParameters.App,
            moduleType: KeyParameters.ModuleType);
      

        public static UniqueKey AdministrateSms = new UniqueKey(
               key: "AdministrateSms",
               company: KeyParameters.Company,
               type: UniqueType.RoleSetting,
               module: KeyParameters.Module,
               app: KeyParameters.App,
               moduleType: KeyParameters.ModuleType);
        /// <summary>
        /// CreateSms and UpdateSms share their key text with configuration keys, and the
        /// RoleSetting type keeps the two sets apart.
        /// </summary>
        public static UniqueKey CreateSms = new UniqueKey(
              key: "CreateSms",
              company: KeyParameters.Company,
              type: UniqueType.RoleSetting,
              module: KeyParameters.Module,
              app: KeyParameters.App,
              moduleType: KeyParameters.ModuleType);
        public static UniqueKey UpdateSms = new UniqueKey(
              key: "UpdateSms",
              company: KeyParameters.Company,
              type: UniqueType.RoleSetting,
              module: KeyParameters.Module,
              app: KeyParameters.App,
              moduleType: KeyParameters.ModuleType);
        public static UniqueKey DeleteSms = new UniqueKey(
             key: "DeleteSms",
             company: KeyParameters.Company,
             type: UniqueType.RoleSetting,
             module: KeyParameters.Module,
             app: KeyParameters.App,
             moduleType: KeyParameters.ModuleType);


        /// <summary>
        /// ViewSms takes the literal Communication_Communication as its app part, so its app part
        /// differs from every other role setting here.
        /// </summary>
        public static UniqueKey ViewSms = new UniqueKey(
              key: "ViewSms",
              company: KeyParameters.Company,
              type: UniqueType.RoleSetting,
              module: KeyParameters.Module,
              app: "Communication_Communication",
              moduleType: KeyParameters.ModuleType);
        #endregion


    }
}
