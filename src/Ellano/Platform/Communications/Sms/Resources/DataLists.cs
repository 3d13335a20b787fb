/*
 * Defines the data list key for SMS; Reports.Sms uses the same key text with the Report type.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Sms.Resources
{
    public static class DataLists
    {      
        public static UniqueKey Sms = new UniqueKey(
            company: KeyParameters.Company,
            moduleType: KeyParameters.ModuleType,
            module: KeyParameters.Module,
            app: KeyParameters.App,
            type: UniqueType.DataList,
             key: "Sms");     
    }
}
