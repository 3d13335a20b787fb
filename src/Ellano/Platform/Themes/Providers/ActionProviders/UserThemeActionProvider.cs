/*
 * Validates and normalizes the themeid field of a "User Theme" form request before the form is
 * saved. ExecuteAsync reads the request dictionary and turns a missing or blank themeid into "0".
 * Whenever a theme is chosen, it also requires a non-zero displaymodeid. A numeric themeid passes
 * through unchanged; any other text is read as a JSON theme description, saved through
 * IThemeManager, and replaced by the saved theme's id before the dictionary is returned.
 */
using Ellano.Core.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Requests;
using Ellano.Platform.Themes.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Themes.Providers.ActionProviders
{
    public class UserThemeActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        public string ControllerClass => "Ellano.Platform.Themes.Providers.ActionProviders.UserThemeActionProvider";

        public string FormActionName => "User Theme";

        public string Description => "User Theme ActionProvider";

        public UniqueKey UniqueId => Actions.UserTheme;

        public int ActionType => 1;

        /// <summary>
        /// Returns a new empty list on every access.
        /// </summary>
        public List<UniqueKey> AppliedApps => new();

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            long themeIdValue;
            var formActionResponse = new FormActionResponse();
            var themeManager = Dependency.DependencyConfig.Resolve<IThemeManager>();
            var srequest = SelectRequest.FromRequest(request);
            // This is the request object itself, not a copy, so the writes below change
            // providerObject.RequestObject.
            IDictionary<string, dynamic> newDictObj = providerObject.RequestObject;

            if (newDictObj.ContainsKey("themeid"))
            {
                // A null or empty value becomes "0", which skips the display-mode check and then
                // parses as theme id 0.
                if ((object)newDictObj["themeid"] == null || string.IsNullOrEmpty(newDictObj["themeid"].ToString()))
                    newDictObj["themeid"] = "0";

                var themeObj = Convert.ChangeType(newDictObj["themeid"].ToString(), typeof(object)).ToString();

                // Any chosen theme needs a non-zero displaymodeid, and a missing key fails the
                // same way as a zero value.
                if (!string.IsNullOrEmpty(themeObj) && themeObj != "0")
                {
                    if (newDictObj.ContainsKey("displaymodeid"))
                    {
                        var displayModeId = Convert.ChangeType(newDictObj["displaymodeid"].ToString(), typeof(object)).ToString();
                        if (string.IsNullOrEmpty(displayModeId) || displayModeId == "0")
                        {
                            return ActionResponse<FormActionResponse>.CreateErrorResponse("417", "Select Theme Switcher.");
                        }
                    }
                    else
                        return ActionResponse<FormActionResponse>.CreateErrorResponse("417", "Select Theme Switcher.");
                }
                // For example, "12" parses to 12 and leaves the dictionary as it is, while JSON
                // text fails to parse and takes the branch below.
                bool isThemeId = long.TryParse(themeObj, out themeIdValue);


                if (!isThemeId)
                {
                    // All four keys must be present, because the indexer throws
                    // KeyNotFoundException for a missing one; for example,
                    // {"LayoutId":3,"ThemeId":0,"DetailsViewId":2,"BackgroundImageId":0} passes
                    // both checks below.
                    var info = JsonHelper.DeserializeJson<Dictionary<string, long>>(themeObj);
                    var layoutId = info["LayoutId"];
                    var themeId = info["ThemeId"];
                    var detailsViewId = info["DetailsViewId"];
                    var backgroundImageId = info["BackgroundImageId"];

                    if (detailsViewId == 0)
                    {
                        return ActionResponse<FormActionResponse>.CreateErrorResponse("417", "Select Preferred Details View in Theme.");
                    }
                    if (layoutId == 0)
                    {
                        return ActionResponse<FormActionResponse>.CreateErrorResponse("417", "Select Preferred Layout in Theme.");
                    }

                    // Display modes and layout settings are sent as empty lists, so only the four
                    // ids carry data.
                    var themeReqObj = new Theme()
                    {
                        ThemeId = themeId,
                        LayoutId = layoutId,
                        DetailsViewId = detailsViewId,
                        BackgroundImageId = backgroundImageId,
                        DisplayModes = new List<DisplayMode>(),
                        LayoutSettings = new List<LayoutSettings>()
                    };

                    var themeInfo = await themeManager.SaveThemeForCompanyOrRoleAsync(request, themeReqObj);

                    if (themeInfo.Status == ResponseStatus.Failed)
                    {
                        return ActionResponse<FormActionResponse>.CreateErrorResponse("417", "Theme Save Failed.");
                    }

                    // The JSON text is replaced by the saved numeric id, so the form keeps a plain
                    // id.
                    newDictObj["themeid"] = themeInfo.Result.ThemeId;
                }

                // The as cast gives null when the request object is not an ExpandoObject.
                formActionResponse.Obj = newDictObj as System.Dynamic.ExpandoObject;
            }

            // This line is also reached when the request has no themeid key, in which case Obj
            // stays unset.
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Theme Saved Successfully.", formActionResponse);
        }
    }
}
