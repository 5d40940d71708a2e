using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Transcription.Contract.Models;

/// <summary>
/// Request to cleanup a transcription call
/// </summary>
[DataContract]
public class TranscriptionCleanupRequest
{
    /// <summary>
    /// Call ID to cleanup
    /// </summary>
    [DataMember(Order = 1)]
    public string CallId { get; set; } = string.Empty;
}

/// <summary>
/// Response from transcription cleanup operation
/// </summary>
[DataContract]
public class TranscriptionCleanupResponse : GrpcResponse
{
    /// <inheritdoc/>
    [JsonIgnore]
    [DataMember(Order = 1)]
    public override CYVITIX.Service.Base.Models.GrpcError Error { get; set; }

    /// <summary>
    /// Cleanup status
    /// </summary>
    [DataMember(Order = 2)]
    public string Status { get; set; } = string.Empty;

    /// <summary>
    /// Status message
    /// </summary>
    [DataMember(Order = 3)]
    public string Message { get; set; } = string.Empty;

    /// <summary>
    /// Call ID that was cleaned up
    /// </summary>
    [DataMember(Order = 4)]
    public string CallId { get; set; } = string.Empty;
}
