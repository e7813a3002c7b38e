// Stand-in for the portal's sign-in manager, on the host's cookie.
using System.Security.Claims;
using GALREVAN.Identity.DB.Entities;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;

namespace GALREVAN.Identity.Authentication;

public interface ISignInManager
{
    Task SignInWithClaimsAsync(AspNetUser user, AuthenticationProperties authenticationProperties,
        IEnumerable<Claim> additionalClaims);
}

public class CookieSignInManager : ISignInManager
{
    private readonly IHttpContextAccessor _httpContextAccessor;

    public CookieSignInManager(IHttpContextAccessor httpContextAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
    }

    public Task SignInWithClaimsAsync(AspNetUser user, AuthenticationProperties authenticationProperties,
        IEnumerable<Claim> additionalClaims)
    {
        var claims = additionalClaims.Append(new Claim(ClaimTypes.NameIdentifier, user.Id.ToString()))
            .Append(new Claim(ClaimTypes.Name, user.UserName));
        return _httpContextAccessor.HttpContext.SignInAsync(new ClaimsPrincipal(new ClaimsIdentity(claims, "Cookies")),
            authenticationProperties);
    }
}
