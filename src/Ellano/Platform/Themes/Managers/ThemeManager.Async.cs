/*
 * Serves theme and navigation data through a repository-backed manager. It covers layouts, details
 * views, themes, display modes, background images, layout settings and navigation groups and
 * items. Read methods take a SelectRequest and add their condition to its filter, so that request
 * object is shared, mutable state between calls made with it. Write methods open a request
 * transaction and load or create an entity flagged new or existing. They save it through
 * _repository, re-read the stored row as an info object, and commit or roll back only when the
 * transaction reports StartedLocal. GetLayoutBuilderInfoAsync and SaveThemeAsync compose several
 * of these methods into one larger read or write.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Membership.Managers;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Membership.Requests;
using Ellano.Data.Expressions;
using System.Xml.Serialization;
using Ellano.Platform.Forms.Managers;
using Layout = Ellano.Platform.Themes.Infos.LayoutTheme;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// Manager for theme data, built on BaseManager, whose GetListAsync, GetSingleAsync,
    /// GetDataTableAsync and _repository do the data access. The SelectMethod and ActionMethod
    /// attributes publish selected methods under the unique and method names they carry.
    /// Undecorated public methods are reached only through direct calls such as those from
    /// GetLayoutBuilderInfoAsync and SaveThemeAsync.
    /// </summary>
    public class ThemeManager : BaseManager, IThemeManager, IManager
    {
        #region Layout
        #region SELECT

        /// <summary>
        /// Returns every layout that matches whatever filter, paging or sort the caller already put
        /// on the request. It adds no condition of its own. GetLayoutBuilderInfoAsync uses the
        /// result to decide which layout settings to look up.
        /// </summary>
        [SelectMethod(ApiName = "get layouts", 
            AppName = "platform", 
            Description = "get layouts list", 
            UniqueName = "ellano_themes_getlayoutdetails", 
            MethodName = "getlayoutdetails", 
            ModuleName = "themes",
            PackageName = "ellano")]
        public async Task<SelectResponse<List<Layout>>> GetLayoutDetailsAsync(SelectRequest srequest)
        {
            return await base.GetListAsync<Layout>(srequest);

        }

        /// <summary>
        /// Reads one layout by id. It ANDs the id condition onto the request's existing filter
        /// rather than replacing it, so a caller's tenant or status condition still applies. The
        /// combined filter is written back into srequest, and any later query made with the same
        /// request also carries it.
        /// </summary>
        public async Task<SelectResponse<Layout>> GetLayoutByLayoutIdAsync(SelectRequest srequest, long LayoutId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(Layout.Property.LayoutId.ToString(), LayoutId);
            srequest.Filter(exp);
            return await base.GetSingleAsync<Layout>(srequest);
        }
        #endregion
        #endregion

        #region Details View
        #region SELECT Details View

        /// <summary>
        /// Lists details views using only the caller's filter. It is one of the lookup lists
        /// returned by GetLayoutBuilderInfoAsync.
        /// </summary>
        [SelectMethod(ApiName = "get details view data",
            AppName = "platform",
            Description = "get detailsview list",
            UniqueName = "ellano_themes_getdetailsviewdata",
            MethodName = "getdetailsviewdata",
            ModuleName = "themes",
            PackageName = "ellano")]
        public async Task<SelectResponse<List<DetailsView>>> GetDetailsViewDataAsync(SelectRequest srequest)
        {
            return await base.GetListAsync<DetailsView>(srequest);
        }

        #endregion
        #endregion

        #region Theme
        #region GET

        /// <summary>
        /// Reads the theme row for the caller's tenant, taking the tenant id from the request
        /// identity rather than from a parameter. GetSingleAsync returns a single item even if the
        /// tenant condition matches several rows.
        /// </summary>
        [SelectMethod(ApiName = "get theme", 
            AppName = "platform", 
            Description = "get current theme", 
            UniqueName = "ellano_themes_gettheme", 
            MethodName = "gettheme", 
            ModuleName = "themes",
            PackageName = "ellano")]
        public async Task<SelectResponse<Theme>> GetThemeAsync(SelectRequest srequest)
        {
            // The cast is a no-op on a SelectRequest; the identity must be set on the request or
            // this line throws before any query runs.
            long tenantId = ((SelectRequest)srequest).Identity.TenantId;
            // The filter is built fresh without reading srequest.Filter(), so the tenant condition
            // stands alone instead of being combined with a filter already on the request.
            Exp exp = Exp.Eq(Theme.Property.tenantid.ToString(), tenantId);
            srequest.Filter(exp);
            return await base.GetSingleAsync<Theme>(srequest);
        }

        /// <summary>
        /// Overload that reads a theme by its id. Like the tenant overload, it builds a fresh
        /// filter rather than ANDing onto the existing one. The save methods and
        /// GetCurrentThemeAsync use it to re-read a theme after writing or resolving its id.
        /// </summary>
        public async Task<SelectResponse<Theme>> GetThemeAsync(SelectRequest srequest, long themeId)
        {
            // Passing 0, as GetLayoutBuilderInfoAsync does when neither a company nor a role
            // supplied a theme, asks for theme id 0. Its callers then test whether the Result is
            // null.
            Exp exp = Exp.Eq(Theme.Property.ThemeId.ToString(), themeId);
            srequest.Filter(exp);
            return await base.GetSingleAsync<Theme>(srequest);
        }

        #endregion

        #endregion

        #region Display Mode
        #region SELECT

        /// <summary>
        /// Lists display modes, keeping only rows whose StatusId equals 1 on top of the caller's
        /// filter. Rows with any other status are left out of the builder's list.
        /// </summary>
        [SelectMethod(ApiName = "get display modes", 
            AppName = "platform", 
            Description = "get display modes list", 
            UniqueName = "ellano_themes_getdisplaymodeslist", 
            MethodName = "getdisplaymodes", 
            ModuleName = "themes",
            PackageName = "ellano")]
        public async Task<SelectResponse<List<DisplayMode>>> GetDisplayModesListAsync(SelectRequest srequest)
        {
            // Reading the current filter first and ANDing onto it keeps the caller's conditions.
            // For example, a caller filter of tenant 7 becomes tenant 7 AND status 1.
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(DisplayMode.Property.StatusId.ToString(), 1);
            srequest.Filter(exp);

            return await base.GetListAsync<DisplayMode>(srequest);
        }

        /// <summary>
        /// Reads one display mode by id, ANDed onto the existing filter. SaveDisplayModeAsync,
        /// SaveUserThemeAsync, GetCurrentThemeAsync and GetLayoutBuilderInfoAsync all call it to
        /// fetch colours after resolving an id.
        /// </summary>
        public async Task<SelectResponse<DisplayMode>> GetDisplayModeAsync(SelectRequest srequest, long displayModeId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(DisplayMode.Property.DisplayModeId.ToString(), displayModeId);
            srequest.Filter(exp);
            return await base.GetSingleAsync<DisplayMode>(srequest);
        }

        #endregion
        #endregion

        #region Layout Builder Info

        /// <summary>
        /// Collects everything a layout builder screen needs in one dynamic response. That is the
        /// layouts with their saved settings, details views, display modes, background images, and
        /// the theme plus display mode currently assigned to a company or, failing that, a role.
        /// All lookups share the one srequest, so each call runs with whatever filter earlier calls
        /// left on it.
        /// </summary>
        [SelectMethod(ApiName = "get layout builder info", 
            AppName = "platform", 
            Description = "get layout builder info", 
            UniqueName = "ellano_themes_getlayoutbuilderinfo", 
            MethodName = "getlayoutbuilderinfo", 
            ModuleName = "themes",
            PackageName = "ellano",
            ParamName1 = "companyid",
            ParamName2 = "roleid"
            )]
        public async Task<SelectResponse<dynamic>> GetLayoutBuilderInfoAsync(SelectRequest srequest, long CompanyId, long RoleId)
        {
            // Both managers are resolved from the dependency container on every call; the
            // membership one serves the company branch and the identity one the role branch.
            IMembershipManager membershipManager = DependencyConfig.Resolve<IMembershipManager>();
            List<LayoutSettings> layoutSettings = new List<LayoutSettings>();
            IIdentityManager identityManager = DependencyConfig.Resolve<IIdentityManager>();

            // Layouts are fetched first because each layout id drives a separate settings lookup
            // in the loop below.
            SelectResponse<List<Layout>> layoutInfo = await GetLayoutDetailsAsync(srequest);

            // With no layouts, the loop is skipped and layoutsettings in the response is an empty
            // list, never null.
            if (((Response<List<Layout>>)layoutInfo).Result.Count > 0)
            {
                for (int i = 0; i < ((Response<List<Layout>>)layoutInfo).Result.Count; i++)
                {
                    // One query per layout. Layouts without a settings row return a null Result
                    // and are skipped, so layoutSettings can be shorter than layouts and its order
                    // follows the layout order.
                    SelectResponse<LayoutSettings> layoutSettingInfo = await GetLayoutSettingByLayoutIdAsync(srequest, (long)((Response<List<Layout>>)layoutInfo).Result[i].LayoutId);
                    if (((Response<LayoutSettings>)layoutSettingInfo).Result != null)
                    {
                        layoutSettings.Add(((Response<LayoutSettings>)layoutSettingInfo).Result);
                    }
                }
            }

            // These three lists are copied into the response as the service returned them,
            // including a null Result if a lookup fails.
            SelectResponse<List<DetailsView>> detailviewInfo = await GetDetailsViewDataAsync(srequest);
            SelectResponse<List<DisplayMode>> displayModesInfo = await GetDisplayModesListAsync(srequest);
            SelectResponse<List<BackgroundImage>> backgroundImages = await GetBackgroundImagesAsync(srequest);

            // Both ids stay 0 unless a company or role record supplies them. The theme and display
            // mode lookups below then run with id 0.
            long themeid = 0;
            long displaymodeid = 0;
            // Defaults to an empty string, so clients receive themeInfo as "" rather than null
            // when no complete theme can be built.
            object themeObj = "";
            // Company takes precedence. With CompanyId 5 and RoleId 9, only the company record is
            // read and RoleId is ignored; RoleId is consulted only when CompanyId is 0.
            if (CompanyId != 0)
            {
                // The company is fetched as a membership user record by CompanyId, and its ThemeId
                // and DisplayModeId fields become the ids used below.
                SelectResponse<Membership.Infos.User> companyInfo = await membershipManager.GetUserAsync(srequest, CompanyId);
                if (((Response<Membership.Infos.User>)companyInfo).Result != null)
                {
                    themeid = ((Response<Membership.Infos.User>)companyInfo).Result.ThemeId;
                    displaymodeid = ((Response<Membership.Infos.User>)companyInfo).Result.DisplayModeId;
                }
            }
            else if (RoleId != 0)
            {
                // Role fallback, reached only when CompanyId is 0 and RoleId is non-zero. The
                // role's own ThemeId and DisplayModeId are used the same way as the company's.
                SelectResponse<Membership.Infos.Role> roleinfo = await identityManager.GetRoleAsync(srequest, RoleId);
                if (((Response<Membership.Infos.Role>)roleinfo).Result != null)
                {
                    themeid = ((Response<Membership.Infos.Role>)roleinfo).Result.ThemeId;
                    displaymodeid = ((Response<Membership.Infos.Role>)roleinfo).Result.DisplayModeId;
                }
            }

            // Both lookups run even when the ids are still 0; the null checks that follow decide
            // whether anything is reported.
            SelectResponse<Theme> companyThemeInfo = await GetThemeAsync(srequest, themeid);
            SelectResponse<DisplayMode> displayModeInfo = await GetDisplayModeAsync(srequest, displaymodeid);

            // themeInfo is filled only when both the theme and the display mode exist. A theme
            // without a display mode, or the reverse, leaves it as an empty string.
            if (((Response<Theme>)companyThemeInfo).Result != null && ((Response<DisplayMode>)displayModeInfo).Result != null)
            {
                // Layout, details view and image fields come from the theme row, while the colours
                // come from the display mode. DisplayModeId and ThemeId echo the ids resolved
                // above rather than fields of the fetched rows.
                themeObj = new
                {
                    LayoutIndex = ((Response<Theme>)companyThemeInfo).Result.LayoutIndex,
                    LayoutName = ((Response<Theme>)companyThemeInfo).Result.LayoutName,
                    DetailsViewIndex = ((Response<Theme>)companyThemeInfo).Result.DetailsViewIndex,
                    Thumbnail = ((Response<Theme>)companyThemeInfo).Result.Thumbnail,
                    PrimaryColor = ((Response<DisplayMode>)displayModeInfo).Result.PrimaryColor,
                    SecondaryColor = ((Response<DisplayMode>)displayModeInfo).Result.SecondaryColor,
                    BackgroundImageId = ((Response<Theme>)companyThemeInfo).Result.BackgroundImageId,
                    DetailsViewId = ((Response<Theme>)companyThemeInfo).Result.DetailsViewId,
                    DisplayModeId = displaymodeid,
                    LayoutId = ((Response<Theme>)companyThemeInfo).Result.LayoutId,
                    ThemeId = themeid,
                    HighlightTextColor = ((Response<DisplayMode>)displayModeInfo).Result.HighlightTextColor
                };
            }

            // The response is built by hand, so it carries only Result and none of the status or
            // message of the individual lookups it combines.
            SelectResponse<dynamic> sResult = new SelectResponse<dynamic>();
            sResult.Result = new
            {
                layouts = ((Response<List<Layout>>)layoutInfo).Result,
                detailsviews = ((Response<List<DetailsView>>)detailviewInfo).Result,
                displaymodes = ((Response<List<DisplayMode>>)displayModesInfo).Result,
                backgroundimages = ((Response<List<BackgroundImage>>)backgroundImages).Result,
                themeInfo = themeObj,
                layoutsettings = layoutSettings
            };

            return sResult;

        }
               
        #endregion

        #region Actions
        /// <summary>
        /// Saves the tenant-wide theme configuration in one transaction. It sets the structure flag
        /// on all layouts, upserts each supplied display mode and each layout setting, commits,
        /// then returns the current theme for the calling user. Any failure in a nested save rolls
        /// back and returns immediately, so later items in the request are not attempted.
        /// </summary>
        [ActionMethod(
            ApiName = "save applied theme", 
            AppName = "platform", 
            Description = "save applied theme",
            UniqueName = "ellano_platform_forms_savetheme", 
            MethodName = "savetheme", 
            ModuleName = "themes",
            PackageName = "ellano"
            )]
        public async Task<ActionResponse<Theme>> SaveThemeAsync(ActionRequest request, Themes.Requests.Theme obj)
        {
            // The entity created here is not used further in this method.
            ThemeEntity themeEntity = new ThemeEntity();
            // The using block disposes the request transaction on every exit path, including the
            // early returns below.
            using (RequestTransaction requestTrans = await ((Request)request).BeginTransactionAsync("SaveThemeAsync", 
                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 167))
            {
                // Built from the action request so the layout settings read below runs with the
                // caller's identity.
                SelectRequest srequest = SelectRequest.FromRequest((Request)request);

                #region update isstructureenable
                // Switching the structure flag off first removes structure layout data through the
                // structure manager, before the flag itself is written to the layouts table.
                if (obj.IsStructEnable == false)
                {
                    IStructureManager _structureManager = DependencyConfig.Resolve<IStructureManager>();
                    await _structureManager.DeleteStructureLayoutInstallAppIdAsync(request);
                }

                // The update has no WHERE condition in this method, so it sets isstructenable on
                // every row the layouts update reaches.
                Update updateQuery = new Update("ellanothemes_layouts").Value("isstructenable", obj.IsStructEnable);
                ActionResponse response = await _repository.ExecuteAsync(request, updateQuery);
                // This return does not explicitly roll back; the structure deletion above stays
                // within the transaction that the using block disposes.
                if (((Response)response).Status == ResponseStatus.Error)
                {
                    return ActionResponse<Theme>.CreateErrorResponse("404", "Failed to update layouts");
                }
                #endregion


                // Each display mode is saved through SaveDisplayModeAsync with the same request. A
                // mode with DisplayModeId 0 is inserted and any other id is updated.
                if (obj.DisplayModes.Count > 0)
                {
                    foreach (var displayItem in obj.DisplayModes)
                    {
                        ActionResponse<DisplayMode> displayModeResult = await SaveDisplayModeAsync(request, displayItem);
                        if (((Response)displayModeResult).Status == ResponseStatus.Error)
                        {
                            if (requestTrans.StartedLocal) await ((Request)request).RollbackTransactionAsync("SaveThemeAsync", 
                                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 189);
                            return ActionResponse<Theme>.CreateErrorResponse("417", "Failed to saved Display Mode");
                        }
                    }
                }

                // Existing settings are read once before the loop, not per item. LayoutSettingId
                // values are then resolved from this in-memory list.
                if (obj.LayoutSettings.Count > 0)
                {
                    // GetLayoutSettingsAsync applies only the filter already on srequest, so the
                    // list holds whatever settings that request can see.
                    SelectResponse<List<LayoutSettings>> laySettingsInfos = await GetLayoutSettingsAsync(srequest);

                    foreach (var layoutSetting in obj.LayoutSettings)
                    {
                        LayoutSettings layoutSettingInfo = null;
                        if (((Response<List<LayoutSettings>>)laySettingsInfos).Result != null && ((Response<List<LayoutSettings>>)laySettingsInfos).Result.Count > 0)
                        {
                            // A supplied setting is matched to a stored one by LayoutId, taking
                            // the first match. For example, incoming LayoutId 3 with a stored row
                            // {LayoutId 3, LayoutSettingId 12} gives id 12, so the save updates
                            // that row; no match gives 0, so a new row is inserted.
                            if (((Response<List<LayoutSettings>>)laySettingsInfos).Result.Any(a => a.LayoutId == layoutSetting.LayoutId))
                                layoutSettingInfo = ((Response<List<LayoutSettings>>)laySettingsInfos).Result.Where(w => w.LayoutId == layoutSetting.LayoutId).FirstOrDefault();
                        }

                        // The incoming item's own LayoutSettingId is not used; only the id
                        // resolved from stored rows reaches SaveLayoutSettingsAsync.
                        Themes.Requests.LayoutSettings layoutSettingObj = new Themes.Requests.LayoutSettings
                        {
                            LayoutId = layoutSetting.LayoutId,
                            LayoutSettingId = layoutSettingInfo == null ? 0 : layoutSettingInfo.LayoutSettingId,
                            SettingValue = layoutSetting.SettingValue,
                            LogoData = layoutSetting.LogoData,
                            IsOverrideLogo = layoutSetting.IsOverrideLogo,
                            IsLogoDelete = layoutSetting.IsLogoDelete
                        };

                        // SaveLayoutSettingsAsync also uploads the logo when LogoData is present,
                        // before its database save.
                        ActionResponse<LayoutSettings> layoutSettingResult = await SaveLayoutSettingsAsync(request, layoutSettingObj);
                        if (((Response)layoutSettingResult).Status == ResponseStatus.Error)
                        {
                            if (requestTrans.StartedLocal) await ((Request)request).RollbackTransactionAsync("SaveThemeAsync", 
                                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 217);
                            return ActionResponse<Theme>.CreateErrorResponse("417", "Failed to Saved Layout Setting");
                        }
                    }
                }


                // Commit happens before the current theme is read. A failure of that read
                // therefore returns an error while the saved changes stay committed.
                if (requestTrans.StartedLocal) await ((Request)request).CommitTransactionAsync("SaveThemeAsync",
                    "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 224);

                // A fresh select request is built here so the read runs without the filters left
                // on srequest by the settings lookup above.
                SelectRequest sRequest = SelectRequest.FromRequest((Request)request);
                SelectResponse<Theme> themeInfo = await GetCurrentThemeAsync(sRequest);
                // Only the Error status is checked. A success whose Result is null, which
                // GetCurrentThemeAsync returns when the user has no resolvable theme, is passed
                // through as a null theme.
                if (((Response)themeInfo).Status == ResponseStatus.Error)
                {
                    return ActionResponse<Theme>.CreateErrorResponse("404", ((Response)themeInfo).Message);
                }

                return ActionResponse<Theme>.CreateSuccessResponse("Theme Saved Successfuly", ((Response<Theme>)themeInfo).Result);
            }

        }


        /// <summary>
        /// Saves the theme chosen by the current user and points the user record at it. A default
        /// theme is never edited in place; a copy is inserted instead. The returned theme carries
        /// the colours of the display mode the user picked.
        /// </summary>
        [ActionMethod(
            ApiName = "save applied user theme",
            AppName = "platform",
            Description = "save applied user theme",
            UniqueName = "ellano_platform_forms_saveusertheme",
            MethodName = "saveusertheme",
            ModuleName = "themes",
            PackageName = "ellano"
            )]
        public async Task<ActionResponse<Theme>> SaveUserThemeAsync(ActionRequest request, Themes.Requests.Theme obj)
        {
            IMembershipManager membershipManager = DependencyConfig.Resolve<IMembershipManager>();
            ThemeEntity themeEntity = new ThemeEntity();

            using (RequestTransaction requestTrans = await ((Request)request).BeginTransactionAsync("SaveUserThemeAsync", 
                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 248))
            {
                SelectRequest srequest = SelectRequest.FromRequest((Request)request);

                // ThemeId 0 means a new theme. The new entity starts empty and gets only the three
                // fields assigned below.
                if (obj.ThemeId == 0)
                {
                    themeEntity.__IsNewEntity = true;
                }
                else
                {
                    themeEntity.__IsNewEntity = false;
                    // GetAsync returns a fresh entity that replaces the one flagged above, so __Id
                    // is set again on the loaded instance.
                    themeEntity = await _repository.GetAsync<ThemeEntity>(srequest, obj.ThemeId);
                    themeEntity.__Id = obj.ThemeId;
                    // When the loaded theme is a default one, it is swapped for a new empty entity
                    // with id 0. Saving then inserts a separate row and leaves the shared default
                    // unchanged.
                    if (themeEntity.Isdefault)
                    {
                        themeEntity = new ThemeEntity();
                        themeEntity.__IsNewEntity = true;
                        themeEntity.__Id = 0;
                    }
                }

                // Only layout, details view and background image come from the request. Other
                // stored columns of an existing theme keep their loaded values.
                themeEntity.LayoutId = obj.LayoutId;
                themeEntity.DetailsViewId = obj.DetailsViewId;
                themeEntity.BackgroundImageId = obj.BackgroundImageId;

                // SaveAsync returns the stored entity, whose __Id is the new row id after an
                // insert and the existing id after an update.
                ActionResponse<ThemeEntity> result = await _repository.SaveAsync<ThemeEntity>(request, themeEntity);

                // The theme is re-read by that id so the response reflects the stored row,
                // including columns this method did not set.
                SelectResponse<Theme> themeInfoRes = await GetThemeAsync(srequest, ((Response<ThemeEntity>)result).Result.__Id);
                Theme themeInfo = ((Response<Theme>)themeInfoRes).Result;


                // Success branch: the display mode's colours are copied onto the returned theme
                // object only. The theme row itself does not store them here.
                if (((Response)result).Status == ResponseStatus.Success)
                {
                    SelectResponse<DisplayMode> displayModeInfoRes = await GetDisplayModeAsync(srequest, obj.DisplayModeId);
                    DisplayMode displayModeInfo = ((Response<DisplayMode>)displayModeInfoRes).Result;

                    // DisplayModeId comes from the request, while every colour and name is taken
                    // from the fetched display mode row.
                    themeInfo.DisplayModeId = obj.DisplayModeId;
                    themeInfo.PrimaryColor = displayModeInfo.PrimaryColor;
                    themeInfo.SecondaryColor = displayModeInfo.SecondaryColor;
                    themeInfo.HighlightColor = displayModeInfo.HighlightColor;

                    themeInfo.HighlightTextColor = displayModeInfo.HighlightTextColor;
                    themeInfo.TransparentPrimaryColor = displayModeInfo.TransparentPrimaryColor;
                    themeInfo.PrimaryTextColor = displayModeInfo.PrimaryTextColor;
                    themeInfo.SecondaryTextColor = displayModeInfo.SecondaryTextColor;
                    themeInfo.DisplayModeName = displayModeInfo.DisplayModeName;
                    themeInfo.PaletteId = displayModeInfo.PaletteId;


                    // The user record is updated with the theme id from the re-read theme. When a
                    // default theme was copied, that is the new copy's id, not the id the caller
                    // sent.
                    Membership.Requests.User userObj = new Membership.Requests.User()
                    {
                        UserId = srequest.Identity.UserId,
                        ThemeId = themeInfo.ThemeId,
                        DisplayModeId = obj.DisplayModeId
                    };
                    ActionResponse<Membership.Infos.User> userResult = await membershipManager.UpdateUserThemeAsync(request, userObj);
                    // A failed user update rolls back the theme save as well, since both ran under
                    // the same transaction.
                    if (((Response)userResult).Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal) await ((Request)request).RollbackTransactionAsync("SaveUserThemeAsync", 
                            "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 306);
                        return ActionResponse<Theme>.CreateErrorResponse("417", ((Response)userResult).Message);
                    }

                    // Commit only after both the theme and the user update succeeded.
                    if (requestTrans.StartedLocal) await ((Request)request).CommitTransactionAsync("SaveUserThemeAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 309);
                    return ActionResponse<Theme>.CreateSuccessResponse("Theme Saved Successfuly", themeInfo);
                }
                else
                {
                    // A failed theme save skips the user update entirely.
                    if (requestTrans.StartedLocal) await ((Request)request).RollbackTransactionAsync("SaveUserThemeAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 314);
                    return ActionResponse<Theme>.CreateErrorResponse("417", "Theme save failed");
                }

            }
        }

        /// <summary>
        /// Same upsert as SaveUserThemeAsync, including inserting a copy in place of a default
        /// theme. It leaves company or role assignment to the caller and returns only the saved
        /// theme without display mode colours.
        /// </summary>
        public async Task<ActionResponse<Theme>> SaveThemeForCompanyOrRoleAsync(ActionRequest request, Themes.Requests.Theme obj)
        {
            ThemeEntity themeEntity = new ThemeEntity();
            SelectResponse<Theme> themeInfo = new SelectResponse<Theme>();

            using (RequestTransaction requestTrans = await ((Request)request).BeginTransactionAsync("SaveThemeForCompanyOrRoleAsync", 
                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 325))
            {
                SelectRequest srequest = SelectRequest.FromRequest((Request)request);

                // ThemeId 0 creates a new entity marked for insert; any other id loads the stored
                // row.
                if (obj.ThemeId == 0)
                {
                    themeEntity = new ThemeEntity();
                    themeEntity.__IsNewEntity = true;
                }
                else
                {
                    themeEntity.__IsNewEntity = false;
                    themeEntity.__Id = obj.ThemeId;
                    themeEntity = await _repository.GetAsync<ThemeEntity>(srequest, obj.ThemeId);
                    // A default theme is replaced by a new entity with id 0, so the save below
                    // inserts a copy rather than altering the default.
                    if (themeEntity.Isdefault)
                    {
                        themeEntity = new ThemeEntity();
                        themeEntity.__IsNewEntity = true;
                        themeEntity.__Id = 0;
                    }

                }

                themeEntity.LayoutId = obj.LayoutId;
                themeEntity.DetailsViewId = obj.DetailsViewId;
                themeEntity.BackgroundImageId = obj.BackgroundImageId;

                // Only LayoutId, DetailsViewId and BackgroundImageId are changed on the entity
                // before saving.
                ActionResponse<ThemeEntity> result = await _repository.SaveAsync<ThemeEntity>(request, themeEntity);
                if (((Response)result).Status == ResponseStatus.Success)
                {
                    // The theme is re-read inside the transaction before commit, using the id
                    // returned by the save.
                    themeInfo = await GetThemeAsync(srequest, ((Response<ThemeEntity>)result).Result.__Id);
                    if (requestTrans.StartedLocal) await ((Request)request).CommitTransactionAsync("SaveThemeForCompanyOrRoleAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 356);
                    return ActionResponse<Theme>.CreateSuccessResponse("Theme Saved Successfuly", ((Response<Theme>)themeInfo).Result);
                }
                else
                {
                    if (requestTrans.StartedLocal) await ((Request)request).RollbackTransactionAsync("SaveThemeForCompanyOrRoleAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 361);
                    return ActionResponse<Theme>.CreateErrorResponse("417", "Theme save failed");
                }

            }
        }
        #endregion

        #region Display Mode
        /// <summary>
        /// Inserts or updates one display mode and returns it as re-read from storage.
        /// SaveThemeAsync calls it per item within its own transaction.
        /// </summary>
        [ActionMethod(
            ApiName = "save display mode", 
            AppName = "platform", 
            Description = "save applied display mode",
            UniqueName = "ellano_platform_forms_savedisplaymode", 
            MethodName = "savedisplaymode", 
            ModuleName = "themes",
            PackageName = "ellano"
            )]
        public async Task<ActionResponse<DisplayMode>> SaveDisplayModeAsync(ActionRequest request, Themes.Requests.DisplayMode obj)
        {
            DisplayModeEntity displayModeEntity = new DisplayModeEntity();
            using (RequestTransaction requestTrans = await ((Request)request).BeginTransactionAsync("SaveDisplayModeAsync",
                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 372))
            {
                // The select request is built on the action request's transaction and identity, so
                // the reads here and the re-read after saving run inside the same transaction as
                // the save.
                SelectRequest srequest = new SelectRequest(((Request)request).Transaction) { Identity = ((Request)request).Identity };

                // DisplayModeId 0 inserts; any other value loads the stored row and updates it.
                if (obj.DisplayModeId == 0)
                {
                    displayModeEntity = new DisplayModeEntity();
                    displayModeEntity.__IsNewEntity = true;
                }
                else
                {
                    // The loaded entity replaces the placeholder, so the new and id flags are set
                    // after loading.
                    displayModeEntity = await _repository.GetAsync<DisplayModeEntity>(srequest, obj.DisplayModeId);
                    displayModeEntity.__IsNewEntity = false;
                    displayModeEntity.__Id = obj.DisplayModeId;
                }

                // Every colour field, the name and PaletteId are overwritten from the request, so
                // fields the caller leaves unset are written as whatever the request object holds.
                displayModeEntity.DisplayModeName = obj.DisplayModeName;
                displayModeEntity.PrimaryColor = obj.PrimaryColor;
                displayModeEntity.TransparentPrimaryColor = obj.TransparentPrimaryColor;
                displayModeEntity.SecondaryColor = obj.SecondaryColor;
                displayModeEntity.HighlightColor = obj.HighlightColor;
                displayModeEntity.PrimaryTextColor = obj.PrimaryTextColor;
                displayModeEntity.SecondaryTextColor = obj.SecondaryTextColor;
                displayModeEntity.PaletteId = obj.PaletteId;
                displayModeEntity.HighlightTextColor = obj.HighlightTextColor;

                // On insert, the repository assigns the new id to displayModeEntity.__Id. The
                // re-read below relies on that.
                ActionResponse<DisplayModeEntity> result = await _repository.SaveAsync<DisplayModeEntity>(request, displayModeEntity);
                if (((Response)result).Status == ResponseStatus.Success)
                {
                    // Re-read before commit so the response holds the stored values under the new
                    // or existing id.
                    SelectResponse<DisplayMode> displayModeInfo = await GetDisplayModeAsync(srequest, displayModeEntity.__Id);
                    if (requestTrans.StartedLocal) await ((Request)request).CommitTransactionAsync("SaveDisplayModeAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 403);
                    return ActionResponse<DisplayMode>.CreateSuccessResponse("Display Mode Saved Successfuly", ((Response<DisplayMode>)displayModeInfo).Result);
                }
                else
                {
                    if (requestTrans.StartedLocal) await ((Request)request).RollbackTransactionAsync("SaveDisplayModeAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 408);
                    return ActionResponse<DisplayMode>.CreateErrorResponse("417", "Display Mode save failed");
                }

            }

        }


        /// <summary>
        /// Loads a display mode and deletes it by the id stored on the loaded entity. The success
        /// response carries no data.
        /// </summary>
        [ActionMethod(
            ApiName = "delete display mode", 
            AppName = "platform", 
            Description = "delete display mode",
            UniqueName = "ellano_platform_forms_deletedisplaymode", 
            MethodName = "deletedisplaymode", 
            ModuleName = "themes",
            PackageName = "ellano"
            )]
        public async Task<ActionResponse<DisplayMode>> DeleteDisplayModeAsync(ActionRequest request, Themes.Requests.DisplayMode obj)
        {
            DisplayModeEntity displayModeEntity = new DisplayModeEntity();
            using (RequestTransaction requestTrans = await ((Request)request).BeginTransactionAsync("DeleteDisplayModeAsync",
                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 419))
            {

                SelectRequest srequest = new SelectRequest(((Request)request).Transaction) { Identity = ((Request)request).Identity };

                // The stored row is loaded first, and its DisplayModeId is the key passed to
                // DeleteAsync.
                displayModeEntity = await _repository.GetAsync<DisplayModeEntity>(srequest, obj.DisplayModeId);
                displayModeEntity.__Id = obj.DisplayModeId;

                // Any non-success status from the delete rolls back and returns the 417 error
                // below.
                ActionResponse result = await _repository.DeleteAsync<DisplayModeEntity>(request, displayModeEntity.DisplayModeId);
                if (((Response)result).Status == ResponseStatus.Success)
                {
                    if (requestTrans.StartedLocal) await ((Request)request).CommitTransactionAsync("DeleteDisplayModeAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 433);
                    return ActionResponse<DisplayMode>.CreateSuccessResponse("Display Mode Deleted Successfuly", null);
                }
                else
                {
                    if (requestTrans.StartedLocal) await ((Request)request).RollbackTransactionAsync("DeleteDisplayModeAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 438);
                    return ActionResponse<DisplayMode>.CreateErrorResponse("417", "Display Mode Delete failed");
                }

            }

        }
        #endregion

        #region Background Image
        /// <summary>
        /// Stores a background image. For a new image, it writes the uploaded file through the file
        /// helper and records the returned path as the thumbnail. An existing image is loaded and
        /// saved again with IsDefault false.
        /// </summary>
        [ActionMethod(
            ApiName = "save background image", 
            AppName = "platform", 
            Description = "save background image",
            UniqueName = "ellano_platform_forms_savebackgroundimage", 
            MethodName = "savebackgroundimage", 
            ModuleName = "themes",
            PackageName = "ellano"
            )]
        public async Task<ActionResponse<BackgroundImage>> SaveBackgroundImageAsync(ActionRequest request, Themes.Requests.BackgroundImage obj)
        {
            BackgroundImageEntity backgroundImageEntity = new BackgroundImageEntity();
            using (RequestTransaction requestTrans = await ((Request)request).BeginTransactionAsync("SaveBackgroundImageAsync",
                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 449))
            {
                SelectRequest srequest = new SelectRequest(((Request)request).Transaction) { Identity = ((Request)request).Identity };
                string filePath = "";

                // Only new images (id 0) are written to disk; for an existing id, filePath stays
                // an empty string.
                if (obj.BackgroundImageId == 0)
                {
                    IFileHelper fileHelper = DependencyConfig.Resolve<IFileHelper>();
                    if (obj.FileData != null)
                    {
                        // Path.GetFileName drops any directory part of the supplied name and type.
                        // For example, "dir/sub/bg" becomes "bg", so the stored name has no path
                        // segments.
                        obj.FileData.FileName = Path.GetFileName(obj.FileData.FileName);
                        obj.FileData.FileType = Path.GetFileName(obj.FileData.FileType);
                    }
                    // SaveFileAsync receives the tenant id together with the file data and returns
                    // the path that becomes the thumbnail.
                    filePath = await fileHelper.SaveFileAsync(obj.FileData, ((Request)request).Identity.TenantId);
                    backgroundImageEntity = new BackgroundImageEntity();
                    backgroundImageEntity.__IsNewEntity = true;
                }
                else
                {
                    backgroundImageEntity = await _repository.GetAsync<BackgroundImageEntity>(srequest, obj.BackgroundImageId);
                    backgroundImageEntity.__IsNewEntity = false;
                    backgroundImageEntity.__Id = obj.BackgroundImageId;
                }

                // Images saved through this method are always tenant images, never defaults.
                // GetBackgroundImagesAsync relies on that flag to tell shared defaults from tenant
                // uploads.
                backgroundImageEntity.IsDefault = false;
                backgroundImageEntity.Thumbnail = filePath;

                // On insert, the repository gives the entity its new __Id, which the re-read below
                // uses.
                ActionResponse<BackgroundImageEntity> result = await _repository.SaveAsync<BackgroundImageEntity>(request, backgroundImageEntity);
                if (((Response)result).Status == ResponseStatus.Success)
                {
                    // The image is re-read within the transaction so the response holds the stored
                    // row.
                    SelectResponse<BackgroundImage> backgroundImageInfo = await GetBackgroundImageByIdAsync(srequest, backgroundImageEntity.__Id);
                    if (requestTrans.StartedLocal) await ((Request)request).CommitTransactionAsync("SaveBackgroundImageAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 478);
                    return ActionResponse<BackgroundImage>.CreateSuccessResponse("Background Image Saved Successfuly", ((Response<BackgroundImage>)backgroundImageInfo).Result);
                }
                else
                {
                    if (requestTrans.StartedLocal) await ((Request)request).RollbackTransactionAsync("SaveBackgroundImageAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 483);
                    return ActionResponse<BackgroundImage>.CreateErrorResponse("417", "Background Image save failed");
                }


            }

        }
        #endregion

        #region Select
        /// <summary>
        /// Lists background images that are either marked default, and so shared across tenants, or
        /// are non-default and belong to the caller's tenant. The filter is built fresh, not
        /// combined with the request's existing filter.
        /// </summary>
        [SelectMethod(ApiName = "get background images", 
            AppName = "platform", 
            Description = "get Background Images", 
            UniqueName = "ellano_themes_getbackgroundimages", 
            MethodName = "getbackgroundimages", 
            ModuleName = "themes",
            PackageName = "ellano")]
        public async Task<SelectResponse<List<BackgroundImage>>> GetBackgroundImagesAsync(SelectRequest srequest)
        {
            long tenantId = ((SelectRequest)srequest).Identity.TenantId;
            // First branch: default images are returned for every tenant.
            Exp exp = Exp.Eq(BackgroundImage.Property.IsDefault.ToString(), true);
            // Second branch: non-default images only when tenantid matches. With tenant 7, default
            // rows plus tenant 7's own uploads are returned, and other tenants' uploads are
            // excluded.
            exp |= Exp.And(!Exp.Eq(BackgroundImage.Property.IsDefault.ToString(), true), Exp.Eq(BackgroundImage.Property.tenantid.ToString(), tenantId));
            srequest.Filter(exp);
            return await base.GetListAsync<BackgroundImage>(srequest);

        }

        /// <summary>
        /// Reads one background image by id, ANDed onto the request's existing filter.
        /// </summary>
        public async Task<SelectResponse<BackgroundImage>> GetBackgroundImageByIdAsync(SelectRequest srequest, long backgroundImageId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(BackgroundImage.Property.BackgroundImageId.ToString(), backgroundImageId);
            srequest.Filter(exp);
            return await base.GetSingleAsync<BackgroundImage>(srequest);
        }

        #endregion

        #region Delete
        /// <summary>
        /// Deletes a background image's file from disk if it exists, then deletes the database row.
        /// </summary>
        [ActionMethod(
            ApiName = "delete background image", 
            AppName = "platform", 
            Description = "delete background image",
            UniqueName = "ellano_platform_forms_deletebackgroundimage", 
            MethodName = "deletebackgroundimage", 
            ModuleName = "themes",
            PackageName = "ellano"
            )]
        public async Task<ActionResponse<BackgroundImage>> DeleteBackgroundImageAsync(ActionRequest request, Themes.Requests.BackgroundImage obj)
        {
            BackgroundImageEntity backgroundImageEntity = new BackgroundImageEntity();
            using (RequestTransaction requestTrans = await ((Request)request).BeginTransactionAsync("DeleteBackgroundImageAsync",
                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 516))
            {

                SelectRequest srequest = new SelectRequest(((Request)request).Transaction) { Identity = ((Request)request).Identity };

                // The row is loaded first because the thumbnail path and the id used for deletion
                // both come from it.
                backgroundImageEntity = await _repository.GetAsync<BackgroundImageEntity>(srequest, obj.BackgroundImageId);
                backgroundImageEntity.__Id = obj.BackgroundImageId;
                // File.Exists returns false for an empty or missing path, so images without a
                // stored file skip the disk delete.
                string filePath = backgroundImageEntity.Thumbnail;
                if (File.Exists(filePath))
                    File.Delete(filePath);

                // The file delete is not part of the database transaction; a later rollback
                // restores the row but not the file.
                ActionResponse result = await _repository.DeleteAsync<BackgroundImageEntity>(request, backgroundImageEntity.BackgroundImageId);

                if (((Response)result).Status == ResponseStatus.Success)
                {
                    if (requestTrans.StartedLocal) await ((Request)request).CommitTransactionAsync("DeleteBackgroundImageAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 534);
                    return ActionResponse<BackgroundImage>.CreateSuccessResponse("Background Image Deleted Successfuly", null);
                }
                else
                {
                    if (requestTrans.StartedLocal) await ((Request)request).RollbackTransactionAsync("DeleteBackgroundImageAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 539);
                    return ActionResponse<BackgroundImage>.CreateErrorResponse("417", "Background Image Delete failed");
                }

            }

        }

        #endregion

        #region Layout Setttings

        #region action methods

        /// <summary>
        /// Inserts or updates one layout setting. When logo data is present it stores the logo
        /// under a tenant-specific folder and records its URL. SaveThemeAsync calls this once per
        /// submitted setting.
        /// </summary>
        public async Task<ActionResponse<LayoutSettings>> SaveLayoutSettingsAsync(ActionRequest request, Themes.Requests.LayoutSettings obj)
        {
            LayoutSettingsEntity layoutSettingsEntity = new LayoutSettingsEntity();

            using (RequestTransaction requestTrans = await ((Request)request).BeginTransactionAsync("SaveLayoutSettingsAsync",
                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 550))
            {
                SelectRequest srequest = new SelectRequest(((Request)request).Transaction) { Identity = ((Request)request).Identity };


                // LayoutSettingId 0 inserts a new row; any other id loads the stored row to update
                // it.
                if (obj.LayoutSettingId == 0)
                {
                    layoutSettingsEntity = new LayoutSettingsEntity();
                    layoutSettingsEntity.__IsNewEntity = true;
                }
                else
                {
                    layoutSettingsEntity = await _repository.GetAsync<LayoutSettingsEntity>(srequest, obj.LayoutSettingId);
                    layoutSettingsEntity.__IsNewEntity = false;
                    layoutSettingsEntity.__Id = obj.LayoutSettingId;
                }

                layoutSettingsEntity.LayoutId = obj.LayoutId;
                layoutSettingsEntity.SettingValue = obj.SettingValue;

                // The logo path is built from the tenant id. For tenant 42, FileName "logo" and
                // FileType "png", the file goes to "_files/42/LogoImages/" and the stored URL
                // becomes "_files/42/LogoImages/logo.png".
                if (obj.LogoData != null)
                {
                    // The target folder is set on the file data before saving, so SaveFileAsync
                    // writes into the tenant's LogoImages folder.
                    obj.LogoData.FilePath = "_files/" + ((Request)request).Identity.TenantId + "/LogoImages/";
                    // Path.GetFileName strips any directory part from name and type before they
                    // are used in the path, so the file stays within the LogoImages folder.
                    obj.LogoData.FileName = Path.GetFileName(obj.LogoData.FileName);
                    obj.LogoData.FileType = Path.GetFileName(obj.LogoData.FileType);
                    IFileHelper fileHelper = DependencyConfig.Resolve<IFileHelper>();
                    string resp = await fileHelper.SaveFileAsync(obj.LogoData, ((Request)request).Identity.TenantId);
                    // The URL is composed from the sanitized name and type, not from the value
                    // SaveFileAsync returns.
                    layoutSettingsEntity.LogoImageUrl = "_files/" + ((Request)request).Identity.TenantId + "/LogoImages/" + obj.LogoData.FileName + "." + obj.LogoData.FileType;
                }

                // The delete flag is checked after the upload. When both are sent, the URL ends up
                // empty even though the file was written.
                if (obj.IsLogoDelete == true)
                {
                    layoutSettingsEntity.LogoImageUrl = "";
                }

                // IsOverrideLogo is always copied, including on updates where no new logo was
                // sent.
                layoutSettingsEntity.IsOverrideLogo = obj.IsOverrideLogo;

                ActionResponse<LayoutSettingsEntity> result = await _repository.SaveAsync<LayoutSettingsEntity>(request, layoutSettingsEntity);
                if (((Response)result).Status == ResponseStatus.Success)
                {
                    // On insert, __Id holds the new id after SaveAsync, so the re-read finds the
                    // row just written.
                    SelectResponse<LayoutSettings> layoutSettingInfo = await GetLayoutSettingAsync(srequest, layoutSettingsEntity.__Id);
                    if (requestTrans.StartedLocal) await ((Request)request).CommitTransactionAsync("SaveLayoutSettingsAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 585);
                    return ActionResponse<LayoutSettings>.CreateSuccessResponse("Layout Settings Saved Successfuly", ((Response<LayoutSettings>)layoutSettingInfo).Result);
                }
                else
                {
                    if (requestTrans.StartedLocal) await ((Request)request).RollbackTransactionAsync("SaveLayoutSettingsAsync",
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 590);
                    return ActionResponse<LayoutSettings>.CreateErrorResponse("417", "Layout Settings save failed");
                }

            }
        }
        #endregion

        #region Select

        /// <summary>
        /// Reads one layout setting by its own id, ANDed onto the request's filter.
        /// </summary>
        public async Task<SelectResponse<LayoutSettings>> GetLayoutSettingAsync(SelectRequest srequest, long layoutSettingId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(LayoutSettings.Property.LayoutSettingId.ToString(), layoutSettingId);
            srequest.Filter(exp);
            return await base.GetSingleAsync<LayoutSettings>(srequest);
        }

        /// <summary>
        /// Reads the layout setting of one layout, ANDed onto the request's filter. The id
        /// condition is written back into srequest, so repeated calls on one request keep the
        /// earlier LayoutId conditions in its filter.
        /// </summary>
        public async Task<SelectResponse<LayoutSettings>> GetLayoutSettingByLayoutIdAsync(SelectRequest srequest, long LayoutId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(LayoutSettings.Property.LayoutId.ToString(), LayoutId);
            srequest.Filter(exp);
            return await base.GetSingleAsync<LayoutSettings>(srequest);
        }


        /// <summary>
        /// Lists layout settings using only the request's existing filter.
        /// </summary>
        public async Task<SelectResponse<List<LayoutSettings>>> GetLayoutSettingsAsync(SelectRequest srequest)
        {
            return await base.GetListAsync<LayoutSettings>(srequest);
        }
        #endregion

        #endregion

        #region Navigation Mapping

        /// <summary>
        /// Finds one navigation id for the current user and a company. It returns the navigationid
        /// of the first row of the query, or 0 when the query returns no rows.
        /// </summary>
        public async Task<long> GetNavigationAsync(SelectRequest srequest, long companyId)
        {
            long navId = 0;

            // The subquery yields candidate reference ids: every role id of the current user,
            // unioned with the given company id if that company row exists.
            Select subQry = new Select("ellanopermissions_userroles")
            .Columns("roleid as refid")
            .Where(Exp.Eq("userid", ((Request)srequest).Identity.UserId))
            .Union(new Select("galmeliocrm_companies")
            .Columns("companyid as refid")
            .Where(Exp.Eq("companyid", companyId)));

            // Only navigation rows with statusid 1 are considered.
            Exp statusCnd = Exp.Eq("ellano_navigation.statusid", 1);
            Exp refIdCnd = Exp.In("ellano_navigation.refid", subQry);
            Exp navTypeCnd = Exp.Eq(Infos.Navigation.Property.NavigationTypeId.ToString(), 3);

            // A navigation qualifies when it is active and either refers to one of the user's
            // roles or the company, or has NavigationTypeId 3.
            Exp finalExp = Exp.And(statusCnd, refIdCnd | navTypeCnd);


            // The inner joins keep only navigations that have at least one group and one item.
            // Rows are ordered by NavigationTypeId, so the first row decides which navigation wins
            // when several qualify.
            Select mainQuery = new Select("ellano_navigation")
                .Columns("ellano_navigation.navigationid")
                .InnerJoin("ellano_navigationgroups", Exp.EqColumns("ellano_navigation.navigationid", "ellano_navigationgroups.navigationid"))
                .InnerJoin("ellano_navigationitems", Exp.EqColumns("ellano_navigationgroups.navigationgroupid", "ellano_navigationitems.navigationgroupid"))
                .Where(finalExp)
                .OrderBy(Infos.Navigation.Property.NavigationTypeId.ToString(), true);

            // Parameters are taken from the query itself using the default SQL dialect, so the
            // user id and company id are passed as parameters.
            var data = await base.GetDataTableAsync(srequest, mainQuery, mainQuery.GetParameters(SqlDialect.Default()));
            // No matching rows leave navId at 0, which callers receive as the not-found result.
            if (data != null && data.Rows.Count > 0)
            {
                return Convert.ToInt64(data.Rows[0]["navigationid"]);
            }
            return navId;
        }

        #region Get Nav Groups

        /// <summary>
        /// Returns the non-footer groups of one navigation whose StatusId is 1.
        /// </summary>
        [SelectMethod(ApiName = "Get NavParentGroups", 
            AppName = "platform",
            Description = "Get NavParentGroups", 
                UniqueName = "ellano_navigation_apps_getnavparentgroups", 
                MethodName = "getnavparentgroups", 
                ModuleName = "themes",
                PackageName = "ellano",
            ParamName1 = "navigationid")]
        public async Task<SelectResponse<List<NavigationGroup>>> GetNavParentGroupsAsync(SelectRequest srequest,
             long NavgationId)
        {
            Exp exp = srequest.Filter();

            // Both conditions are ANDed onto the caller's filter, so footer groups are always
            // excluded here.
            exp &= Exp.Eq(NavigationGroup.Property.NavigationId.ToString(), NavgationId);
            exp &= Exp.Eq(NavigationGroup.Property.IsFooter.ToString(), false);
          
            srequest.Filter(exp);

            SelectResponse<List<NavigationGroup>> list =
                await base.GetListAsync<NavigationGroup>(srequest);

            // The status check runs in memory after the query, so paging on the request counts
            // rows before inactive groups are removed. The new response carries only Result,
            // without the original status or message.
            var result = ((Response<List<NavigationGroup>>)list).Result.FindAll(x => ((BaseInfo)x).StatusId == 1);
            
            return new SelectResponse<List<NavigationGroup>>
            {
                Result = result
            };
            
        }
        #endregion



        #region Get Nav Items

        /// <summary>
        /// Returns the active items for a group. Footer requests match items by NavigationGroupId
        /// only. Non-footer requests also match items whose MappingId equals the given id.
        /// </summary>
        [SelectMethod(ApiName = "Get GetNavItems", 
                AppName = "platform",
                Description = "Get GetNavItems", 
                UniqueName = "ellano_navigation_apps_getnavitems", 
                MethodName = "getnavitems", 
                ModuleName = "themes",
                PackageName = "ellano",
                ParamName1 = "navigationgroupid",
                ParamName2 = "isfooter")]
        public async Task<SelectResponse<List<NavigationItem>>> GetNavItemsAsync(SelectRequest srequest, 
            long NavgationGroupId, bool IsFooter)
        {
            Exp exp = srequest.Filter();
            // Example: with id 4 and IsFooter false, items with NavigationGroupId 4 and items with
            // MappingId 4 are both returned; with IsFooter true, only NavigationGroupId 4.
            if (IsFooter)
                exp &= Exp.Eq(NavigationItem.Property.NavigationGroupId.ToString(), NavgationGroupId);
            else
                exp &= Exp.Eq(NavigationItem.Property.MappingId.ToString(), NavgationGroupId) | 
                    Exp.Eq(NavigationItem.Property.NavigationGroupId.ToString(), NavgationGroupId);

            srequest.Filter(exp);

            SelectResponse<List<NavigationItem>> list = await base.GetListAsync<NavigationItem>(srequest);
            // As with groups, items whose StatusId is not 1 are dropped in memory after the query
            // returns.
            var result = ((Response<List<NavigationItem>>)list).Result.FindAll(x => ((BaseInfo)x).StatusId == 1);
            return new SelectResponse<List<NavigationItem>>
            {
                Result = result
            };

        }

        #endregion
        #endregion

        /// <summary>
        /// Resolves the theme and display mode assigned to the current user through the database
        /// function fn_getcurrenttheme. It merges the display mode's colours into the theme. A user
        /// without both ids gets a success response with a null Result. Missing rows or exceptions
        /// give a 417 error.
        /// </summary>
        private async Task<SelectResponse<Theme>> GetCurrentThemeAsync(SelectRequest srequest)
        {
            Theme themeInfo = null;

            using (RequestTransaction requestTrans = await ((Request)srequest).BeginTransactionAsync("GetCurrentThemeAsync", 
                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 682))
            {
                try
                {
                    long themeId = 0;
                    long displayModeId = 0;

                    // The user id is concatenated into the function call text; it is a long taken
                    // from the request identity, not from request input.
                    Select qry = new Select("fn_getcurrenttheme(" + ((Request)srequest).Identity.UserId + ")").AllColumns();
                    DataTable dt = await base.GetDataTableAsync(srequest, qry);
                    // Only the first row is read. Its _themeid and _displaymodeid columns are
                    // converted through their string form.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        themeId = Convert.ToInt64(dt.Rows[0]["_themeid"].ToString());
                        displayModeId = Convert.ToInt64(dt.Rows[0]["_displaymodeid"].ToString());
                    }

                    // Both ids must be non-zero. If either is 0, no lookup runs and themeInfo
                    // stays null, which the method returns as a successful empty result.
                    if (themeId != 0 && displayModeId != 0)
                    {
                        SelectResponse<Theme> theme_Info = await GetThemeAsync(srequest, themeId);

                        // The check is on the response object; a response whose Result is null is
                        // assigned here and handled by the assignments below.
                        if (theme_Info != null)
                        {
                            themeInfo = ((Response<Theme>)theme_Info).Result;
                        }
                        else
                        {
                            if (requestTrans.StartedLocal) await ((Request)srequest).RollbackTransactionAsync("GetCurrentThemeAsync", 
                                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 704);
                            return Ellano.Platform.Data.SelectResponse<Theme>.CreateErrorResponse("417", "Theme info doesn't exists");
                        }

                        // The display mode is required. A missing row ends the call with an error
                        // instead of returning a theme without colours.
                        SelectResponse<DisplayMode> displayModeInfo = await GetDisplayModeAsync(srequest, displayModeId);

                        if (((Response<DisplayMode>)displayModeInfo).Result == null)
                        {
                            if (requestTrans.StartedLocal) await ((Request)srequest).RollbackTransactionAsync("GetCurrentThemeAsync", 
                                "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 710);
                            return Ellano.Platform.Data.SelectResponse<Theme>.CreateErrorResponse("417", "Display Mode info doesn't exists");
                        }

                        // All colour and name fields are copied from the display mode onto the
                        // theme object returned to the caller. The theme row itself is not
                        // changed.
                        themeInfo.DisplayModeId = displayModeId;
                        themeInfo.PrimaryColor = ((Response<DisplayMode>)displayModeInfo).Result.PrimaryColor;
                        themeInfo.SecondaryColor = ((Response<DisplayMode>)displayModeInfo).Result.SecondaryColor;
                        themeInfo.HighlightColor = ((Response<DisplayMode>)displayModeInfo).Result.HighlightColor;
                        themeInfo.HighlightTextColor = ((Response<DisplayMode>)displayModeInfo).Result.HighlightTextColor;
                        themeInfo.TransparentPrimaryColor = ((Response<DisplayMode>)displayModeInfo).Result.TransparentPrimaryColor;
                        themeInfo.PrimaryTextColor = ((Response<DisplayMode>)displayModeInfo).Result.PrimaryTextColor;
                        themeInfo.SecondaryTextColor = ((Response<DisplayMode>)displayModeInfo).Result.SecondaryTextColor;
                        themeInfo.DisplayModeName = ((Response<DisplayMode>)displayModeInfo).Result.DisplayModeName;
                        themeInfo.PaletteId = ((Response<DisplayMode>)displayModeInfo).Result.PaletteId;


                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the lookups is turned into an error response carrying the
                    // exception message, after rolling back a locally started transaction.
                    if (requestTrans.StartedLocal) await ((Request)srequest).RollbackTransactionAsync("GetCurrentThemeAsync", 
                        "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 728);
                    return Ellano.Platform.Data.SelectResponse<Theme>.CreateErrorResponse("417", "Error while getting current theme info : " + ex.Message);
                }

                // Commit is reached only on the paths that did not return early.
                if (requestTrans.StartedLocal) await ((Request)srequest).CommitTransactionAsync("GetCurrentThemeAsync", 
                    "/opt/galmelio/ellano/platform.themes/Platform.Themes/Managers/ThemeManager.Async.cs", 731);

            }
            // The response is built directly, so callers read Result and cannot tell "no theme
            // assigned" from a found theme except by checking for null.
            return new SelectResponse<Theme>
            {
                Result = themeInfo
            };
        }

    }
}
