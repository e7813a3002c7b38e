/*
 * Drives the Google sign-in round trip through an in-process copy of Program's host. Auto-redirect
 * is off, so each Location is followed by hand, and the client's cookies carry between calls.
 * SignIn walks from the module's login to its final redirect, and Register posts the registration
 * form; the tests check the resulting addresses, query values and messages.
 */
using System.Net;
using Microsoft.AspNetCore.Authentication.Google;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

public class GoogleAuthTests : IClassFixture<WebApplicationFactory<Program>>
{
    private readonly WebApplicationFactory<Program> _factory;
    private readonly HttpClient _client;

    public GoogleAuthTests(WebApplicationFactory<Program> factory)
    {
        // This callback runs when the Google handler first reads its options, after _factory is
        // set, so its token and userinfo calls reach the test server, not the network.
        _factory = factory.WithWebHostBuilder(b => b.ConfigureServices(s => s.Configure<GoogleOptions>("Google",
            o => o.BackchannelHttpHandler = _factory.Server.CreateHandler())));
        _client = _factory.CreateClient(new() { AllowAutoRedirect = false, BaseAddress = new Uri("https://localhost") });
    }

    /// <summary>
    /// Parses from the first '?', so a location without one throws; for "/shop?Title=A" and "Title"
    /// it gives "A".
    /// </summary>
    private static string Query(string location, string name) =>
        QueryHelpers.ParseQuery(location[location.IndexOf('?')..])[name];

    private async Task<string> Location(string url, int hops = 1)
    {
        for (var hop = 0; hop < hops; hop++)
            url = (await _client.GetAsync(url)).Headers.Location!.ToString();
        return url;
    }

    /// <summary>
    /// The first hop yields the authorization address; appending email and name makes that endpoint
    /// skip its form, so three more hops follow its coded redirect, the handler's callback and the
    /// page after it.
    /// </summary>
    private async Task<string> SignIn(string email, string returnUrl = "/shop") =>
        await Location(await Location("/google-auth/login?returnUrl=" + returnUrl) + $"&email={email}&name=An", 3);

    private async Task<string> Register(string form) => (await _client.PostAsync("/google-auth", new StringContent(
        form + "&Name=An&ReturnUrl=/google-register?email=x", null, "application/x-www-form-urlencoded")))
        .Headers.Location!.ToString();

    [Fact]
    public async Task NewUserIsSentToRegister()
    {
        Assert.StartsWith("/google-register?email=a%2bb%40b.vn&userName=a%2bb%40b.vn&name=An&nameIdentifier=",
            await SignIn("a%2Bb@b.vn"));
    }

    [Fact]
    public async Task CallbackWithoutGoogleSignInFails()
    {
        var response = await _client.GetAsync("/google-auth/callback");
        Assert.Contains("Could not create a principal", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task RegisterPageShowsFilledForm()
    {
        var page = await _client.GetStringAsync("/google-register?email=a@b.vn&userName=an123&name=An&nameIdentifier=K");
        Assert.Contains("name=\"UserName\" value=\"an123\"", page);
        Assert.Contains("name=\"ProviderKey\" value=\"K\"", page);
    }

    [Fact]
    public async Task RegisteredUserSignsInWithGoogle()
    {
        // The in-memory user service creates nobody here, but the client keeps this sign-in's
        // cookies, which Register needs; Register then stores "known", whom the next sign-in finds
        // by Google login or email.
        await SignIn("a@b.vn");
        Assert.Equal("Đăng ký thành công!", Query(await Register("UserName=known&Email=a@b.vn&PhoneNumber=09"), "Title"));
        var location = await SignIn("a@b.vn");
        Assert.Equal("Đăng nhập thành công!", Query(location, "Title"));
        Assert.Equal("/shop?login=true", Query(location, "PrimaryLinkUrl"));
        Assert.Contains("<p>known</p>", await _client.GetStringAsync("/"));
        // An absolute return address on another host is dropped; the primary link falls back to
        // the root.
        Assert.Equal("/?login=true", Query(await SignIn("a@b.vn", "https://x.vn/"), "PrimaryLinkUrl"));
        Assert.Equal("Thông tin đăng ký chưa chính xác!", Query(await Register("UserName=known&Email=a@b.vn&PhoneNumber=09"), "error"));
    }

    [Theory]
    [InlineData("UserName=an1&Email=a@b.vn&PhoneNumber=09", "Tên tài khoản tối thiểu 5 ký tự!")]
    [InlineData("UserName=an123&Email=a.b.vn&PhoneNumber=09", "Vui lòng nhập đúng định dạng email: abc@xyz.com")]
    [InlineData("UserName=an123&Email=a@b.vn&PhoneNumber=", "Số điện thoại không được để trống!")]
    [InlineData("UserName=an123&Email=a@b.vn&PhoneNumber=09", "Vui lòng đăng nhập Google trước!")]
    public async Task RefusedRegistrationShowsMessage(string form, string message)
    {
        Assert.Contains(message, WebUtility.HtmlDecode(await _client.GetStringAsync(await Register(form))));
    }
}
