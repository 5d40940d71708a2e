using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Transcription.Contract.Models;

/// <summary>
/// Request to check transcription service health status
/// </summary>
[DataContract]
public class TranscriptionHealthRequest
{
    /// <summary>
    /// Optional: Specific call ID to check (empty for overall service health)
    /// </summary>
    [DataMember(Order = 1)]
    public string CallId { get; set; } = string.Empty;
}

/// <summary>
/// Response containing transcription service health status
/// </summary>
[DataContract]
public class TranscriptionHealthResponse : GrpcResponse
{
    /// <inheritdoc/>
    [JsonIgnore]
    [DataMember(Order = 1)]
    public override CYVITIX.Service.Base.Models.GrpcError Error { get; set; }

    /// <summary>
    /// Service name
    /// </summary>
    [DataMember(Order = 2)]
    public string Service { get; set; } = string.Empty;

    /// <summary>
    /// Overall service status (healthy, unhealthy)
    /// </summary>
    [DataMember(Order = 3)]
    public string Status { get; set; } = string.Empty;

    /// <summary>
    /// Current timestamp
    /// </summary>
    [DataMember(Order = 4)]
    public DateTime Timestamp { get; set; }

    /// <summary>
    /// Number of active processors
    /// </summary>
    [DataMember(Order = 5)]
    public int ActiveProcessors { get; set; }

    /// <summary>
    /// List of active call IDs
    /// </summary>
    [DataMember(Order = 6)]
    public List<string> ActiveCallIds { get; set; } = new();

    /// <summary>
    /// Service metrics
    /// </summary>
    [DataMember(Order = 7)]
    public HealthMetrics Metrics { get; set; } = new();
}

/// <summary>
/// Health metrics for transcription service
/// </summary>
[DataContract]
public class HealthMetrics
{
    /// <summary>
    /// Total number of active calls
    /// </summary>
    [DataMember(Order = 1)]
    public int TotalActiveCalls { get; set; }

    /// <summary>
    /// Memory usage in bytes
    /// </summary>
    [DataMember(Order = 2)]
    public long MemoryUsage { get; set; }

    /// <summary>
    /// Service uptime in milliseconds
    /// </summary>
    [DataMember(Order = 3)]
    public long Uptime { get; set; }
}
