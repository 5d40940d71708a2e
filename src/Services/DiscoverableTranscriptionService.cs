using Microsoft.Extensions.Configuration;

using ServiceRegister;

using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Transcription.Contract.Services;

namespace CYVITIX.Transcription.Contract.Services;

/// <summary>
/// Discoverable service implementation for ITranscriptionService
/// </summary>
[SingletonService(false)]
public class DiscoverableTranscriptionService : DiscoverableService<ITranscriptionService>, IDiscoverableService<ITranscriptionService>
{
    /// <summary>
    /// A fresh contract instance supplies the fixed service name, so lookups resolve to the same
    /// name the contract advertises.
    /// </summary>
    private readonly TranscriptionContract _contract = new();

    /// <summary>
    /// Initialize a new instance with specified service provider
    /// </summary>
    /// <param name="services">The service provider</param>
    /// <param name="configuration">The configuration instance</param>
    public DiscoverableTranscriptionService(IServiceProvider services, IConfiguration configuration) : base(services, configuration) { }

    /// <summary>
    /// Gets the name of the discoverable service
    /// </summary>
    public override string ServiceName => _contract.ServiceName;

    /// <summary>
    /// Gets the typed client for the service
    /// </summary>
    public override Task<ITranscriptionService> GetServiceAsync(CancellationToken cancellationToken = default)
    {
        // Resolves the client by the contract's service name rather than by type, so the name
        // passed here must match the registered service name.
        return base.GetServiceAsync(_contract.ServiceName, cancellationToken);
    }
}
