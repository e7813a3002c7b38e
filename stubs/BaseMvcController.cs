// Stand-in for the portal's base of MVC controllers.
using GALREVAN.Framework.Common;

namespace GALREVAN.PortalMVC.Controller;

public abstract class BaseMvcController : Microsoft.AspNetCore.Mvc.Controller
{
    private readonly TenantSettings _tenantSettings;

    protected BaseMvcController(TenantSettings tenantSettings)
    {
        _tenantSettings = tenantSettings;
    }

    protected Guid GetApplicationId() => _tenantSettings.ApplicationId;
}
