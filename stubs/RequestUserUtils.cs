// Stand-in for the portal's request-user helper.
namespace GALREVAN.Identity.Common;

public record RequestUser(Guid ApplicationId, Guid UserId);

public static class RequestUserUtils
{
    public static RequestUser CreateRequestUser(Guid applicationId, Guid userId) => new(applicationId, userId);
}
