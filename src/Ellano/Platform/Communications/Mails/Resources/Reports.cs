using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Mails.Resources
{
   /// <summary>
   /// Report keys for mail.
   /// </summary>
   public static class Reports
    {              
        /// <summary>
        /// This key has the DataList type and the same key text as DataLists.MailServer.
        /// </summary>
        public static UniqueKey MailServer = new UniqueKey(
          company: KeyParameters.Company,
          moduleType: KeyParameters.ModuleType,
          module: KeyParameters.Module,
          app: KeyParameters.App,
          type: UniqueType.DataList,
           key: "MailServer");  
    }
}
