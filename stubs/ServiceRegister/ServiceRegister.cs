// Stand-in for the ServiceRegister DI library (not served by NuGet): only what the module uses.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace ServiceRegister;

/// <summary>
/// Marks the assembly of a module that a host registers with <see cref="ServiceCollectionExtensions.AddModule{TModule}"/>.
/// </summary>
public interface IModule
{
}

/// <summary>
/// Registers the class as a singleton for each interface it implements, and as itself when asked.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class SingletonServiceAttribute(bool implementationAsSelf) : Attribute
{
    public bool ImplementationAsSelf { get; } = implementationAsSelf;
}

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Adds every class of the module's assembly that carries <see cref="SingletonServiceAttribute"/>.
    /// </summary>
    public static IServiceCollection AddModule<TModule>(this IServiceCollection services)
        where TModule : IModule
    {
        foreach (var type in typeof(TModule).Assembly.GetTypes())
        {
            var attribute = type.GetCustomAttribute<SingletonServiceAttribute>();
            if (attribute is null || !type.IsClass || type.IsAbstract)
                continue;

            foreach (var contract in type.GetInterfaces())
                services.AddSingleton(contract, type);
            if (attribute.ImplementationAsSelf)
                services.AddSingleton(type);
        }
        return services;
    }
}
