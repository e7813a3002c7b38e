// Stand-in for the portal framework's module types.
namespace GALREVAN.Framework.MvcModules;

public interface IUiUserAuthenticationProvider
{
    string ProviderName { get; }
    string Title { get; }
    string ImageUrl { get; }
    string HandleUrl { get; }
    string LogoClass { get; }
}

public class ModuleViewModel
{
}
