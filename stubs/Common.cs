// Stand-in for the portal framework's tenant settings and mapper.
using Mapster;

namespace GALREVAN.Framework.Common;

public class TenantSettings
{
    public Guid ApplicationId { get; set; }
}

public static class MapperExtensions
{
    public static TDestination AutoMap<TSource, TDestination>(this TSource source) =>
        source.Adapt<TSource, TDestination>();
}
