/*
 * Handles Google sign-in and sign-up under the google-auth route. LoginWithGoogle starts the
 * Google challenge and stores the return URL in the authentication properties. GoogleCallback
 * reads the Google principal and finds or creates a user linked by email. It either signs that
 * user in and redirects through the notification page, or sends an unknown visitor to the
 * configured register page with the Google details in the query. That page posts to Register,
 * which checks the form against the Google principal and creates an active customer.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Authentication;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.Common;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.Identity.Models.UserModels;
using GALREVAN.PortalModules.Base.Helper;
using GALREVAN.PortalModules.UserAuth.Models.UserAuthentication;
using GALREVAN.PortalMng.Business.Models;
using GALREVAN.PortalMVC.Controller;
using System.Security.Claims;
using System.Web;

namespace GALREVAN.PortalModules.UserAuth.Google.Controllers;

[AllowAnonymous]
[Route("google-auth")]
public class GoogleAuthenticationController : BaseMvcController
{
    private readonly ILogger<GoogleAuthenticationController> _logger;
    private readonly IPortalSettingService _portalSettingService;
    private readonly ISignInManager _signInManager;
    private readonly IUserService _userService;

    public GoogleAuthenticationController(ISignInManager signInManager, IUserService userService,
        IPortalSettingService portalSettingService,
        TenantSettings tenantSetting, ILogger<GoogleAuthenticationController> logger)
        : base(tenantSetting)
    {
        _portalSettingService = portalSettingService;
        _signInManager = signInManager;
        _userService = userService;
        _logger = logger;
    }

    [HttpGet("login")]
    public IActionResult LoginWithGoogle(string returnUrl = "/")
    {
        // The return URL is kept in Items so that GoogleCallback can read it back from
        // result.Properties after Google responds.
        var properties = new AuthenticationProperties
        {
            RedirectUri = "/google-auth/callback",
            Items = { { "returnUrl", returnUrl } }
        };
        // Challenge hands off to the "Google" handler, which returns to /google-auth/callback once
        // authentication completes.
        return Challenge(properties, "Google");
    }

    [HttpGet("callback")]
    public async Task<IActionResult> GoogleCallback(string state = "/")
    {
        _logger.LogInformation("GoogleLoginCallback call");
        var appId = GetApplicationId();
        // Reads the principal that the Google handler produced. Without one there is nothing to
        // identify the user, so the next line throws.
        var result = await HttpContext.AuthenticateAsync("Google");
        if (result.Principal == null) throw new Exception("Could not create a principal");

        var externalClaims = result.Principal.Claims.ToList();
        _logger.LogInformation("Receive google login claims: " +
                               string.Join(",", externalClaims.Select(x => x.Properties)));
        var emailClaim = externalClaims.FirstOrDefault(x =>
            x.Type == ClaimTypes.Email);
        if (emailClaim == null) throw new Exception("Could not extract email claim");
        var nameIdentifier = externalClaims
            .FirstOrDefault(x =>
                x.Type == ClaimTypes.NameIdentifier)?.Value;
        if (nameIdentifier == null) throw new Exception("Could not extract name identifier claim");
        // Both the email and the Google identifier are required before this lookup. A null result
        // means no user came back, which leads to the registration path below.
        var user =
            await _userService.GetOrCreateUserWithExternalLoginByEmailAsync(appId, emailClaim.Value, "Google",
                nameIdentifier, "Google");
        var portalSetting = await _portalSettingService.GetPortalSetting(appId) as WebPortalSetting;

        if (user == null)
        {
            var registerUrl = portalSetting.GoogleRegisterUrl;

            var name = externalClaims
                .FirstOrDefault(x =>
                    x.Type == ClaimTypes.Name)?.Value;
            // If no register URL is configured, the query is not built and the empty value is
            // passed to LocalRedirect unchanged.
            if (!string.IsNullOrEmpty(registerUrl))
            {
                if (!registerUrl.EndsWith("?"))
                    registerUrl += "?";
                registerUrl += $"email={HttpUtility.UrlEncode(emailClaim.Value)}";
                registerUrl += $"&userName={HttpUtility.UrlEncode(emailClaim.Value)}";
                registerUrl += $"&name={HttpUtility.UrlEncode(name)}";
                registerUrl += $"&nameIdentifier={nameIdentifier}";
            }
            return LocalRedirect(registerUrl);
        }

        // Signs the user in with no extra claims.
        await _signInManager.SignInWithClaimsAsync(user, null, new List<Claim>());
        // Uses the "returnUrl" item stored by LoginWithGoogle. Url.IsLocalUrl returns false for
        // null or off-site URLs, and those fall back to the portal home page.
        var returnUrl = result.Properties?.Items["returnUrl"];
        if (!Url.IsLocalUrl(returnUrl)) returnUrl = portalSetting.HomePageUrl;
        // Adds the login flag to the return URL. For example, "/cart" and "/cart?" both become
        // "/cart?login=true".
        if (!string.IsNullOrEmpty(returnUrl))
        {
            if (!returnUrl.EndsWith("?"))
                returnUrl += "?";
            returnUrl += "login=true";
        }
        var viewModel = new UiNotificationViewModel
        {
            Title = "Đăng nhập thành công!",
            Content = "(Click vào tiếp tục nếu không muốn đợi lâu)",
            PrimaryLinkUrl = returnUrl,
            PrimaryLinkText = "Tiếp tục"
        };

        // The user first sees a success notice, whose primary link continues to the return URL.
        var notificationUrl = NotificationHelpers.BuildNotificationUrl(portalSetting.NotificationPageUrl, viewModel);
        return LocalRedirect(notificationUrl);
    }

    /// <summary>
    /// HttpPost has no template here, so this action answers POST requests on the controller's own
    /// "google-auth" route.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> Register(UserRegisterViewModel viewModel)
    {
        var appId = GetApplicationId();

        var portalSetting = await _portalSettingService.GetPortalSetting(appId) as WebPortalSetting;

        try
        {
            var strError = "";
            // Authenticates against the Google scheme again, so the posted email must match the
            // email Google returned, not just whatever the form sent.
            var google = (await HttpContext.AuthenticateAsync("Google")).Principal;
            if (google?.FindFirstValue(ClaimTypes.Email) != viewModel.Email)
                strError = "Vui lòng đăng nhập Google trước!";
            // Each check assigns strError and none returns early. A later failing check overwrites
            // an earlier message, so only the last failure in this order is reported.
            if (string.IsNullOrEmpty(viewModel.UserName))
                strError = "Tên tài khoản không được để trống!";
            else if (viewModel.UserName.Length < 5)
                strError = "Tên tài khoản tối thiểu 5 ký tự!";

            if (string.IsNullOrEmpty(viewModel.Name)) strError = "Họ tên không được để trống!";

            if (string.IsNullOrEmpty(viewModel.Email))
                strError = "Email không được để trống!";
            else if (!PortalHelper.IsValidEmail(viewModel.Email))
                strError = "Vui lòng nhập đúng định dạng email: abc@xyz.com";

            if (string.IsNullOrEmpty(viewModel.PhoneNumber)) strError = "Số điện thoại không được để trống!";

            // If this branch is reached, Email is non-empty and equals the Google email claim, so
            // `google` is not null when it is used below.
            if (string.IsNullOrEmpty(strError))
            {
                viewModel.TypeObj = UserTypeEnum.CUSTOMER;
                // Url.Content resolves a "~/" path to an app-relative one. The result is where any
                // error is later reported.
                if (string.IsNullOrEmpty(viewModel.ReturnUrl))
                    viewModel.ReturnUrl = Url.Content(portalSetting.GoogleRegisterUrl);


                var newUserInfo = viewModel.AutoMap<UserRegisterViewModel, UserCreateModel>();

                newUserInfo.IsActive = true;

                // The ProviderKey comes from the Google principal, not from the posted form, so
                // the new login is tied to the account that actually signed in.
                newUserInfo.UserExternalLogin = new AspNetUserLoginRequestModel()
                {
                    LoginProvider = "Google",
                    ProviderDisplayName = "Google",
                    ProviderKey = google.FindFirstValue(ClaimTypes.NameIdentifier),
                };
                // The creation request is attributed to an empty Guid as the requesting user.
                var newUser = await _userService.CreateAsync(appId, newUserInfo,
                    RequestUserUtils.CreateRequestUser(appId, Guid.Empty));
                if (newUser != null)
                {
                    var viewModelNoti = new UiNotificationViewModel
                    {
                        Title = "Đăng ký thành công!",
                        Content = "(Click vào tiếp tục nếu không muốn đợi lâu)",
                        PrimaryLinkUrl = portalSetting.HomePageUrl,
                        PrimaryLinkText = "Tiếp tục",
                        SecondaryLinkUrl = portalSetting.HomePageUrl,
                        SecondaryLinkText = "Hủy bỏ"
                    };

                    var notificationUrl =
                        NotificationHelpers.BuildNotificationUrl(portalSetting.NotificationPageUrl, viewModelNoti);
                    return LocalRedirect(notificationUrl);
                }

                // Reached when CreateAsync returns null. The generic message then goes through the
                // same error redirect.
                strError = "Thông tin đăng ký chưa chính xác!";
            }

            // Appends the error to ReturnUrl, which already carries a query string when it came
            // from the register view. GoogleUserRegisterViewComponent shows the "error" value.
            var errorUrl = viewModel.ReturnUrl + "&error=" + HttpUtility.UrlEncode(strError);
            return LocalRedirect(errorUrl);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "");
            // Exceptions are logged and then reported like validation errors, with the exception
            // message added to the "error" value.
            var errorUrl = viewModel.ReturnUrl + "&error=" +
                           HttpUtility.UrlEncode("Có lỗi xảy ra: " + ex.Message);
            return LocalRedirect(errorUrl);
        }
    }
}
