// Stand-in for the portal framework's module types: login-button descriptors and a module's view model.
namespace GALREVAN.Framework.MvcModules;

public interface IUiUserAuthenticationProvider
{
    string ProviderName { get; set; }
    string Title { get; set; }
    string ImageUrl { get; set; }
    string HandleUrl { get; set; }
    string LogoClass { get; set; }
}

public class ModuleViewModel
{
}
