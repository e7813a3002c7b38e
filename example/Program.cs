/*
 * Runs a small web host for the Google sign-in module: its controllers and views come from the
 * assembly of GoogleUiUserAuthenticationProvider, and users, portal settings and sign-in come from
 * in-memory and configuration-backed services. The Google handler signs its result into the
 * "External" cookie. The default "Cookies" scheme holds the session that the root page reads to
 * show the user's name above one link per provider. MapGoogleOAuthStandIn adds local OAuth
 * endpoints, and GoogleRegisterController shows the registration view component on its own page.
 */
using System.Net;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Authentication;
using GALREVAN.Identity.Business;
using GALREVAN.PortalMng.Business.Models;
using GALREVAN.PortalModules.UserAuth.Google;
using GoogleOAuthStandIn;
using Microsoft.AspNetCore.Mvc;
using Weikio.PluginFramework.Abstractions;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews()
    .AddApplicationPart(typeof(GoogleUiUserAuthenticationProvider).Assembly);
builder.Services.AddHttpContextAccessor();
builder.Services.AddSingleton(builder.Configuration.GetSection("TenantSettings").Get<TenantSettings>());
builder.Services.AddSingleton<IPluginCatalog, EmptyPluginCatalog>();
builder.Services.AddSingleton<IPortalSettingService, ConfigurationPortalSettingService>();
builder.Services.AddSingleton<IUserService, InMemoryUserService>();
builder.Services.AddSingleton<ISignInManager, CookieSignInManager>();
builder.Services.AddSingleton<IUiUserAuthenticationProvider, GoogleUiUserAuthenticationProvider>();
builder.Services.AddSingleton<IUiUserAuthenticationProvider, GmailUiUserAuthenticationProvider>();
builder.Services.AddAuthentication("Cookies")
    .AddCookie()
    .AddCookie("External")
    .AddGoogle("Google", options =>
    {
        // Binding lets the "Google" section set the client id, the secret and the endpoint
        // addresses.
        builder.Configuration.GetSection("Google").Bind(options);
        options.SignInScheme = "External";
    });

var app = builder.Build();
app.UseStaticFiles();
app.UseAuthentication();
app.MapControllers();
app.MapGoogleOAuthStandIn();
app.MapGet("/", (IEnumerable<IUiUserAuthenticationProvider> providers, HttpContext context) =>
    Results.Content($"<p>{WebUtility.HtmlEncode(context.User.Identity?.Name)}</p>" + string.Concat(providers.Select(p =>
        $"<p><a href=\"{p.HandleUrl}\"><img src=\"{p.ImageUrl}\" class=\"{p.LogoClass}\">{p.Title}</a></p>")),
        "text/html; charset=utf-8"));
app.Run();

public partial class Program
{
}

public class GoogleRegisterController : Controller
{
    /// <summary>
    /// The "{}" reaches the component's InvokeAsync as its moduleViewModel argument.
    /// </summary>
    [HttpGet("google-register")]
    public IActionResult Index() =>
        ViewComponent("GoogleUserRegister", new { moduleViewModel = "{}" });
}
