using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Mails.Resources
{
   /// <summary>
   /// Report keys for mail.
   /// </summary>
   public static class Reports
    {              
        /// <summary>
        /// This key has the same key text as DataLists.MailServer; the Report type tells them apart.
        /// </summary>
        public static UniqueKey MailServer = new UniqueKey(
          company: KeyParameters.Company,
          moduleType: KeyParameters.ModuleType,
          module: KeyParameters.Module,
          app: KeyParameters.App,
          type: UniqueType.Report,
           key: "MailServer");  
    }
}
