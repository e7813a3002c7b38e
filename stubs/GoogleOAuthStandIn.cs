// Stand-in for Google's OAuth 2.0 server.
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace GoogleOAuthStandIn;

public static class GoogleOAuthStandInEndpoints
{
    /// <summary>
    /// Unlike Google, nothing is checked here (no password, client or secret): the code is the
    /// typed email and name, encoded, and the token endpoint returns it as the access token.
    /// </summary>
    public static void MapGoogleOAuthStandIn(this WebApplication app)
    {
        app.MapGet("/google-stand-in/auth", (string redirect_uri, string state, string email, string name) =>
            string.IsNullOrEmpty(email)
                ? Results.Content("<form><input name=email><input name=name>" +
                    $"<input type=hidden name=redirect_uri value=\"{WebUtility.HtmlEncode(redirect_uri)}\">" +
                    $"<input type=hidden name=state value=\"{WebUtility.HtmlEncode(state)}\"><button>OK</button></form>",
                    "text/html")
                : Results.Redirect(QueryHelpers.AddQueryString(redirect_uri, new Dictionary<string, string>
                {
                    ["state"] = state,
                    ["code"] = WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes(email + "\n" + name))
                })));
        app.MapPost("/google-stand-in/token", async (HttpRequest request) => Results.Json(new
        {
            access_token = (string)(await request.ReadFormAsync())["code"],
            token_type = "Bearer",
            expires_in = 3600
        }));
        app.MapGet("/google-stand-in/userinfo", (HttpRequest request) =>
        {
            var token = request.Headers.Authorization.ToString()["Bearer ".Length..];
            var account = Encoding.UTF8.GetString(WebEncoders.Base64UrlDecode(token)).Split('\n');
            var id = Convert.ToHexString(Encoding.UTF8.GetBytes(account[0]));
            return Results.Json(new { id, email = account[0], name = account[1] });
        });
    }
}
