/*
 * Declares the app-configuration operations of IAppManager. Reads return a SelectResponse around
 * one AppConfiguration or a list, while save and delete take an ActionRequest and return
 * ActionResponse<AppConfiguration>. Many reads are overloads told apart only by parameter types,
 * so the meaning of the second argument depends on which overload the compiler picks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Core.Helpers.Files.Infos;



namespace Ellano.Platform.Apps.Managers
{
    public partial interface IAppManager : IManager
    {
        /// <summary>
        /// With a string as the third argument, the long is a widget id. The GetConfigurationAsync
        /// overload that ends in an int reads the same long as an installed app id, so passing the
        /// wrong argument type silently changes its meaning.
        /// </summary>
        Task<SelectResponse<List<AppConfiguration>>> GetConfigurationAsync(SelectRequest request,long WidgetId,string InstalledAppGuid);		
        Task<SelectResponse<List<AppConfiguration>>> GetAppConfigurationsByAppIdAsync(SelectRequest request,long InstalledAppId);
        Task<SelectResponse<List<AppConfiguration>>> GetAppConfigurationsByAppIdAsync(SelectRequest request,long InstalledAppId,int SettingUrlType);
        Task<SelectResponse<List<AppConfiguration>>> GetConfigurationAsync(SelectRequest request,long InstalledAppId,int AppConfigType);
        Task<SelectResponse<AppConfiguration>> GetConfigurationAsync(SelectRequest request,long AppConfigurationId);
        Task<SelectResponse<AppConfiguration>> GetConfigurationAsync(SelectRequest request,string UniqueId);
        Task<ActionResponse<AppConfiguration>> SaveAppConfigurationAsync(ActionRequest request,Requests.AppConfiguration appconfiguration);
        Task<ActionResponse<AppConfiguration>> DeleteAppConfigurationAsync(ActionRequest request,long AppConfigurationId);
        Task<SelectResponse<List<AppConfiguration>>> GetAppConfigurationsByWidgetIdAsync(SelectRequest request,long WidgetId);
        /// <summary>
        /// Both ids are long, and WidgetId comes first here but second in GetAppConfigurationAsync,
        /// so swapped arguments still compile.
        /// </summary>
        Task<SelectResponse<List<AppConfiguration>>> GetAppConfigurationsAsync(SelectRequest request,long WidgetId,long installedappid);
        Task<SelectResponse<AppConfiguration>> GetAppConfigurationAsync(SelectRequest request,long InstalledAppId,long WidgetId,int SettingUrlType);
        Task<SelectResponse<AppConfiguration>> GetAppConfigurationAsync(SelectRequest request,string UniqueId,string InstalledAppGuid,int appconfigtype);
        

        /// <summary>
        /// Returns a bare list rather than a SelectResponse, so callers get no response status from
        /// this call.
        /// </summary>
        Task<List<AppConfiguration>> ConfigurationswithpermissionAsync(SelectRequest srequest,List<AppConfiguration> appConfigurations);
        Task<SelectResponse<List<AppConfiguration>>> GetFormAppConfigurationAsync(SelectRequest srequest,long InstalledAppId);
        Task<SelectResponse<AppConfiguration>> GetConfigurationAsync(SelectRequest request,string UniqueId,long WidgetId,string InstalledAppGuid);

        Task<SelectResponse<Providers.AppConfiguration>> ExportConfigurationAsync(SelectRequest srequest,AppConfiguration ConfigInfo,InstalledApp AppInfo);
        Task<SelectResponse<AppConfiguration>> GetConfigurationWithPermissionAsync(SelectRequest srequest,long AppConfigId);
    }
}
