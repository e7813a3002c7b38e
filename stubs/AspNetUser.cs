// Stand-in for the portal's user entity.
using GALREVAN.Identity.Models.UserModels;

namespace GALREVAN.Identity.DB.Entities;

public class AspNetUser
{
    public Guid Id { get; set; }
    public string UserName { get; set; }
    public string Email { get; set; }
    public List<AspNetUserLoginRequestModel> Logins { get; set; } = new();
}
