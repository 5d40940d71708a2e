// Stand-in for the maker's base library: service discovery by configuration.
using System.Collections.Concurrent;
using Grpc.Net.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ProtoBuf.Grpc.Client;

namespace CYVITIX.Service.Base.Services.Discovery;

public interface IDiscoverableService<T>
{
    string ServiceName { get; }

    /// <summary>
    /// A client of the service, or null when no instance is known.
    /// </summary>
    Task<T> GetServiceAsync(CancellationToken cancellationToken = default);
}

/// <summary>
/// Finds a service at the address configured under <c>Services:&lt;serviceName&gt;</c>, read on
/// each call, and hands out a code-first gRPC client of <typeparamref name="T"/> for it.
/// </summary>
public abstract class DiscoverableService<T>(IServiceProvider services, IConfiguration configuration) : IDiscoverableService<T>
    where T : class
{
    private readonly ConcurrentDictionary<string, GrpcChannel> _channels = new();

    public abstract string ServiceName { get; }

    public abstract Task<T> GetServiceAsync(CancellationToken cancellationToken = default);

    protected Task<T> GetServiceAsync(string serviceName, CancellationToken cancellationToken)
    {
        var address = configuration[$"Services:{serviceName}"];
        if (string.IsNullOrEmpty(address))
            return Task.FromResult<T>(null!);

        var channel = _channels.GetOrAdd(address, key => GrpcChannel.ForAddress(key, new GrpcChannelOptions
        {
            LoggerFactory = services.GetService<ILoggerFactory>(),
        }));
        return Task.FromResult(channel.CreateGrpcService<T>());
    }
}
