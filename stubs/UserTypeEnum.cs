// Stand-in for the portal's user types.
namespace GALREVAN.Identity.Entities.Enums;

public enum UserTypeEnum
{
    CUSTOMER
}
