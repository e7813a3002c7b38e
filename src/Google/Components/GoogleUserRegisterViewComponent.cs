/*
 * Renders the registration form for a visitor whose Google sign-in matched no user. The form is
 * prefilled from the query string that GoogleCallback builds on its redirect, and it points back
 * to the configured Google register page.
 */
using Microsoft.AspNetCore.Mvc;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.Identity.Models.UserModels;
using GALREVAN.Identity.Models.UserModels.UserInfo;
using GALREVAN.PortalModules.UserAuth.Models.UserAuthentication;
using GALREVAN.PortalMng.Business.Models;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.PortalModules.UserAuth.Google.Components;

public class GoogleUserRegisterViewComponent : BaseModuleComponent
{
    public GoogleUserRegisterViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
        IPortalSettingService portalSettingService, TenantSettings tenantSetting)
        : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
    {
    }

    public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
    {
        var viewModel = await Process(moduleViewModel);
        var portalSetting = await GetPortalSetting() as WebPortalSetting;
        var model = viewModel.AutoMap<ModuleViewModel, UserRegisterViewModel>();
        // Register sends validation and creation failures back to this page as an "error" query
        // value, and it is shown from here.
        model.ErrorMessage = HttpContext.Request.Query["error"];
        // Request.QueryString includes its leading "?" when it is not empty, so the prefilled
        // values are kept. For example, "/register" plus "?email=a%40b.com&name=An" gives
        // "/register?email=a%40b.com&name=An", and Register can then append "&error=...".
        model.ReturnUrl = $"{portalSetting.GoogleRegisterUrl}{Request.QueryString}";
        model.UserProfile2 = new UserProfile2();
        model.UserProfile = new UserProfile();
        // Gender starts at 1 so the form opens with a preselected value.
        model.UserDetail = new UserDetail()
        {
            Gender = 1
        };
        model.TypeObj = UserTypeEnum.CUSTOMER;
        model.PortalSetting = portalSetting;
        model.UserName = HttpContext.Request.Query["userName"];
        model.Email = HttpContext.Request.Query["email"];
        model.Name = HttpContext.Request.Query["name"];
        // The Google identifier arrives as "nameIdentifier". Register links the new login using
        // the identifier taken from the Google principal, not from this field.
        model.ProviderKey = HttpContext.Request.Query["nameIdentifier"];
        var viewPath = GetViewPath(viewModel, "GoogleUserRegister", "GoogleUserRegister.cshtml");
        return View(viewPath, model);
    }
}
