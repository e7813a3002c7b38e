/*
 * Describes the Google sign-in button for the UI: its provider name, Vietnamese title, logo image
 * and CSS class, and the /google-auth/login handler.
 */
using GALREVAN.Framework.MvcModules;

namespace GALREVAN.PortalModules.UserAuth.Google;

public class GoogleUiUserAuthenticationProvider : IUiUserAuthenticationProvider
{
    public string ProviderName { get; set; } = "Google";
    public string Title { get; set; } = "Đăng nhập bằng Google";
    public string ImageUrl { get; set; } = "/images/google-logo.svg";
    public string HandleUrl { get; set; } = "/google-auth/login";
    public string LogoClass { get; set; } = "w-5";
}
