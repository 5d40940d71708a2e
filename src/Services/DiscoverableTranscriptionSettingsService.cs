/*
 * Gets an ITranscriptionSettingsService client through the base discovery class, registered as a
 * singleton, and looks it up under the same service name that DiscoverableTranscriptionService
 * uses, so settings calls reach the same discovered service as transcription calls.
 */
using Microsoft.Extensions.Configuration;

using ServiceRegister;

using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Transcription.Contract.Services;

namespace CYVITIX.Transcription.Contract.Services;

/// <summary>
/// Discoverable client wrapper for <see cref="ITranscriptionSettingsService"/>
/// </summary>
[SingletonService(false)]
public class DiscoverableTranscriptionSettingsService : DiscoverableService<ITranscriptionSettingsService>, IDiscoverableService<ITranscriptionSettingsService>
{
    /// <summary>
    /// This contract instance is read only for ServiceName; its other settable properties keep
    /// their defaults here.
    /// </summary>
    private readonly TranscriptionContract _contract = new();

    /// <inheritdoc />
    public DiscoverableTranscriptionSettingsService(IServiceProvider services, IConfiguration configuration)
        : base(services, configuration)
    {
    }

    /// <inheritdoc />
    public override string ServiceName => _contract.ServiceName;

    /// <inheritdoc />
    public override Task<ITranscriptionSettingsService> GetServiceAsync(CancellationToken cancellationToken = default)
    {
        // Passes the contract name explicitly, so this lookup matches the ServiceName property.
        return base.GetServiceAsync(_contract.ServiceName, cancellationToken);
    }
}
