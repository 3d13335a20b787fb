/*
 * Declares async lookups and saves for the parts that describe a client device: operating system,
 * browser and device model, plus the device that combines them. Each group offers GetOrCreate,
 * Save and Get by numeric id. The first three can also be found by name, and a device by its
 * parts. GetOrCreate takes an ActionRequest yet returns a SelectResponse, while Save returns an
 * ActionResponse. Operating systems are passed as a bare name string; the other groups use
 * Requests objects.
 */
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
namespace Ellano.Platform.Automation.Managers
{
    public interface IDeviceManager : IManager
    {
        #region Device

        #region OS

        Task<SelectResponse<Ellano.Platform.Automation.Infos.OS>> GetOrCreateOSAsync(ActionRequest request, string OSName);
        /// <summary>
        /// Both this call and GetOrCreateOSAsync take only a name, so no other operating-system
        /// field can be supplied through them.
        /// </summary>
        Task<ActionResponse<Ellano.Platform.Automation.Infos.OS>> SaveOSAsync(ActionRequest request, string OSName);
        Task<SelectResponse<Ellano.Platform.Automation.Infos.OS>> GetOSAsync(SelectRequest request, long Id);
        Task<SelectResponse<Ellano.Platform.Automation.Infos.OS>> GetOSAsync(SelectRequest request, string OSName);

        #endregion

        #region Browser
        Task<SelectResponse<Ellano.Platform.Automation.Infos.Browser>> GetOrCreateBrowserAsync(ActionRequest request, Ellano.Platform.Automation.Requests.Browser obj);
        Task<ActionResponse<Ellano.Platform.Automation.Infos.Browser>> SaveBrowserAsync(ActionRequest request, Ellano.Platform.Automation.Requests.Browser obj);
        Task<SelectResponse<Ellano.Platform.Automation.Infos.Browser>> GetBrowserAsync(SelectRequest request, long Id);
        Task<SelectResponse<Ellano.Platform.Automation.Infos.Browser>> GetBrowserAsync(SelectRequest request, string BrowserName);

        #endregion

        #region Device_Model

        Task<SelectResponse<Ellano.Platform.Automation.Infos.DeviceModel>> GetOrCreateDeviceModelAsync(ActionRequest request, Ellano.Platform.Automation.Requests.DeviceModel obj);
        Task<ActionResponse<Ellano.Platform.Automation.Infos.DeviceModel>> SaveDeviceModelAsync(ActionRequest request, Ellano.Platform.Automation.Requests.DeviceModel obj);
        Task<SelectResponse<Ellano.Platform.Automation.Infos.DeviceModel>> GetDeviceModelAsync(SelectRequest request, long DeviceModelId);
        Task<SelectResponse<Ellano.Platform.Automation.Infos.DeviceModel>> GetDeviceModelAsync(SelectRequest request, string DeviceModelName);

        #endregion

        Task<SelectResponse<Ellano.Platform.Automation.Infos.Device>> GetOrCreateDeviceAsync(ActionRequest request, Ellano.Platform.Automation.Requests.Device obj);
        Task<ActionResponse<Ellano.Platform.Automation.Infos.Device>> SaveDeviceAsync(ActionRequest request, Ellano.Platform.Automation.Requests.Device obj);
        Task<SelectResponse<Ellano.Platform.Automation.Infos.Device>> GetDeviceAsync(SelectRequest request, long Id);
        /// <summary>
        /// Finds a device from the OS, model and browser strings, an int devicetypeid and an
        /// IsMobileApp flag. A DeviceTypes value must be cast, so (int)DeviceTypes.MobileApp passes
        /// 3.
        /// </summary>
        Task<SelectResponse<Ellano.Platform.Automation.Infos.Device>> GetDeviceAsync(SelectRequest request, string Os, string devicemodel, string browser, int devicetypeid, bool IsMobileApp);

        #endregion
    }
}
