// Stand-in for the portal's user profile models.
namespace GALREVAN.Identity.Models.UserModels.UserInfo;

public class UserProfile
{
}

public class UserProfile2
{
}

public class UserDetail
{
    public int Gender { get; set; }
}
