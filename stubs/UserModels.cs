// Stand-in for the portal's identity models: a new user and an external login.
namespace GALREVAN.Identity.Models.UserModels;

public class UserCreateModel
{
    public string UserName { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public bool IsActive { get; set; }
    public AspNetUserLoginRequestModel UserExternalLogin { get; set; }
}

public class AspNetUserLoginRequestModel
{
    public string LoginProvider { get; set; }
    public string ProviderDisplayName { get; set; }
    public string ProviderKey { get; set; }
}
