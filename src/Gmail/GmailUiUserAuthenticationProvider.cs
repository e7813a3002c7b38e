/*
 * Describes a Gmail sign-in button for the UI, pointing at the same /google-auth/login handler
 * that the Google option uses.
 */
using GALREVAN.Framework.MvcModules;

namespace GALREVAN.PortalModules.UserAuth.Google;

public class GmailUiUserAuthenticationProvider : IUiUserAuthenticationProvider
{
    public string ProviderName { get; set; } = "Gmail";
    public string Title { get; set; } = "Đăng nhập bằng Gmail";
    public string ImageUrl { get; set; } = "/images/gmail-logo.svg";
    public string HandleUrl { get; set; } = "/google-auth/login";
    public string LogoClass { get; set; } = "w-5";
}
