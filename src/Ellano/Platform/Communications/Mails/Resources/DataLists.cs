/*
 * Defines the data list key for mail servers; Reports.MailServer reuses the same key text with the
 * Report type.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Mails.Resources
{
    public static class DataLists
    {      
        public static UniqueKey MailServer = new UniqueKey(
            company: KeyParameters.Company,
            moduleType: KeyParameters.ModuleType,
            module: KeyParameters.Module,
            app: KeyParameters.App,
            type: UniqueType.DataList,
             key: "MailServer");     
    }
}
