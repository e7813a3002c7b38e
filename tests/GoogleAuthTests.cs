using Microsoft.AspNetCore.Authentication.Google;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;

public class GoogleAuthTests : IClassFixture<WebApplicationFactory<Program>>
{
    private readonly WebApplicationFactory<Program> _factory;

    public GoogleAuthTests(WebApplicationFactory<Program> factory)
    {
        _factory = factory;
    }

    [Fact]
    public async Task LoginChallengesGoogle()
    {
        var client = _factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        var response = await client.GetAsync("/google-auth/login?returnUrl=/shop");
        var location = response.Headers.Location!;
        Assert.Equal(302, (int)response.StatusCode);
        var endpoint = _factory.Services.GetRequiredService<IOptionsMonitor<GoogleOptions>>().Get("Google")
            .AuthorizationEndpoint;
        Assert.StartsWith(endpoint + "?", location.ToString());
        Assert.EndsWith("/signin-google", QueryHelpers.ParseQuery(location.Query)["redirect_uri"].ToString());
    }
}
