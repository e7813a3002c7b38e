// Stand-in for the portal's registration view model.
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.Identity.Models.UserModels.UserInfo;
using GALREVAN.PortalMng.Business.Models;

namespace GALREVAN.PortalModules.UserAuth.Models.UserAuthentication;

public class UserRegisterViewModel
{
    public string ErrorMessage { get; set; }
    public string ReturnUrl { get; set; }
    public string UserName { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public string ProviderKey { get; set; }
    public UserTypeEnum TypeObj { get; set; }
    public WebPortalSetting PortalSetting { get; set; }
    public UserProfile UserProfile { get; set; }
    public UserProfile2 UserProfile2 { get; set; }
    public UserDetail UserDetail { get; set; }
}
