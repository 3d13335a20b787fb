/*
 * Keeps forms in step with installed-app updates. Initialize subscribes a handler to the static
 * InstalledApp.OnAppUpdateAction event. Each time that event fires, the handler fetches every form
 * of the updated installed app and rewrites each form's JSON in turn. InitializeAsync does no
 * work.
 */
using System;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Apps;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms;
using Ellano.Platform.Forms.Managers;

namespace Ellano.Platform.Apps
{
    internal class AppStartupProvider : IStartupProvider
    {
        public void Initialize()
        {
            // Each call adds another subscription, so calling Initialize twice would run the
            // handler twice for every update.
            Ellano.Platform.Apps.Requests.InstalledApp.OnAppUpdateAction += IsSyncEnabled_OnAppUpdated;
        }
        public async Task InitializeAsync()
        {
        }
        private void IsSyncEnabled_OnAppUpdated(ActionRequest request, Ellano.Platform.Apps.Requests.InstalledApp reqObj)
        {
            try
            {

                var formManager = DependencyConfig.Resolve<IFormManager>();
                var selectRequest = SelectRequest.FromRequest(request);
                var info = formManager.GetFormsByInstalledAppIdAsync(selectRequest, reqObj.InstalledAppId).GetAwaiter().GetResult();
                var forms = info.Result;
                foreach (var form in forms)
                {
                    // The handler returns void, so each async call is waited on synchronously and
                    // forms are rewritten one after another.
                    formManager.UpdateFormJsonsAsync(request, false, true, form.FormId).GetAwaiter().GetResult();
                }

            }
            catch (Exception)
            {

            }
        }
    }
}
