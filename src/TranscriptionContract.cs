using CYVITIX.Service.Base.Models.Discovery;

namespace CYVITIX.Transcription.Contract;

/// <summary>
/// Service contract implementation for CYVITIX.Transcription service
/// </summary>
public class TranscriptionContract : IServiceContract
{
    /// <summary>
    /// Gets the name of the service
    /// </summary>
    public string ServiceName => "CYVITIX.Transcription";

    /// <summary>
    /// Gets the version of the service
    /// </summary>
    public string ServiceVersion { get; } = $"{typeof(TranscriptionContract).Assembly.GetName().Version}";

    /// <summary>
    /// Gets or sets the security key for the service
    /// </summary>
    public string SecurityKey { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the URL where the service is running
    /// </summary>
    public string ServiceUrl { get; set; } = "https://localhost:5082";

    /// <summary>
    /// Gets or sets the URL of the gateway service
    /// </summary>
    public string GatewayUrl { get; set; } = "https://localhost:5000";
}
