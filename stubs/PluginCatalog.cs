// Stand-in for Weikio's plug-in catalog, which the portal hands to its modules.
namespace Weikio.PluginFramework.Abstractions;

public interface IPluginCatalog
{
}

public class EmptyPluginCatalog : IPluginCatalog
{
}
