// Stand-in for the portal's settings service.
using Microsoft.Extensions.Configuration;

namespace GALREVAN.PortalMng.Business.Models;

public class PortalSetting
{
}

public class WebPortalSetting : PortalSetting
{
    public string GoogleRegisterUrl { get; set; }
    public string HomePageUrl { get; set; }
    public string NotificationPageUrl { get; set; }
}

public interface IPortalSettingService
{
    Task<PortalSetting> GetPortalSetting(Guid applicationId);
}

public class ConfigurationPortalSettingService : IPortalSettingService
{
    private readonly IConfiguration _configuration;

    public ConfigurationPortalSettingService(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    public Task<PortalSetting> GetPortalSetting(Guid applicationId) =>
        Task.FromResult<PortalSetting>(_configuration.GetSection("PortalSetting").Get<WebPortalSetting>());
}
