/*
 * Defines the app key for Mail from the mail key parameters with the App type; the named arguments
 * let the parts be given in any order.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Mails.Resources
{
    public class Apps
    {
        public Apps()
        {
        }

        #region Apps
       
        public static UniqueKey Mail = new UniqueKey(
          key: "Mail",
          company: KeyParameters.Company,
          type: UniqueType.App,
          module: KeyParameters.Module,
          app: KeyParameters.App,
          moduleType: KeyParameters.ModuleType);
        #endregion
    }
}
