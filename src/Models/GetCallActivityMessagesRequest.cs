using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using CYVITIX.Service.Base.Models;
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Transcription.Contract.Models;

/// <summary>
/// Request for getting call activity messages
/// </summary>
[DataContract]
public class GetCallActivityMessagesRequest
{
    /// <summary>
    /// Call ID
    /// </summary>
    [DataMember(Order = 1)]
    public string CallId { get; set; } = string.Empty;

    /// <summary>
    /// Event category to filter by (e.g., "Transcript")
    /// </summary>
    [DataMember(Order = 2)]
    public string EventCategory { get; set; } = string.Empty;

    /// <summary>
    /// Alternative call identifier - remote call ID
    /// </summary>
    [DataMember(Order = 3)]
    public string CallRemoteId { get; set; } = string.Empty;

    /// <summary>
    /// Alternative call identifier - CRM object ID
    /// </summary>
    [DataMember(Order = 4)]
    public string CallCrmObjectId { get; set; } = string.Empty;
}

/// <summary>
/// Response containing call activity messages
/// </summary>
[DataContract]
public class GetCallActivityMessagesResponse : GrpcResponse
{
    /// <inheritdoc/>
    [JsonIgnore]
    [DataMember(Order = 1)]
    public override GrpcError Error { get; set; }

    /// <summary>
    /// List of call activity messages
    /// </summary>
    [DataMember(Order = 2)]
    public List<CallActivityMessageDto> Messages { get; set; } = new();

    /// <summary>
    /// Total count of messages found
    /// </summary>
    [DataMember(Order = 3)]
    public int TotalCount { get; set; } = 0;
}

/// <summary>
/// DTO for call activity message data exchanged over gRPC
/// </summary>
[DataContract]
public class CallActivityMessageDto
{
    /// <summary>
    /// Activity message ID
    /// </summary>
    [DataMember(Order = 1)]
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Call session ID (internal UUID)
    /// </summary>
    [DataMember(Order = 2)]
    public string CallId { get; set; } = string.Empty;

    /// <summary>
    /// Event category (Transcript, AIAnalysis, CallMetadata, Alert)
    /// </summary>
    [DataMember(Order = 3)]
    public string EventCategory { get; set; } = string.Empty;

    /// <summary>
    /// Event type (transcript_partial, transcript_final, etc.)
    /// </summary>
    [DataMember(Order = 4)]
    public string EventType { get; set; } = string.Empty;

    /// <summary>
    /// Actor type (Agent, Customer, AI, System)
    /// </summary>
    [DataMember(Order = 5)]
    public string ActorType { get; set; } = string.Empty;

    /// <summary>
    /// Actor agent ID if applicable
    /// </summary>
    [DataMember(Order = 6)]
    public string? ActorAgentId { get; set; }

    /// <summary>
    /// Message content
    /// </summary>
    [DataMember(Order = 7)]
    public string? Content { get; set; }

    /// <summary>
    /// Transcription start time in milliseconds
    /// </summary>
    [DataMember(Order = 8)]
    public int? StartTimeMs { get; set; }

    /// <summary>
    /// Transcription end time in milliseconds
    /// </summary>
    [DataMember(Order = 9)]
    public int? EndTimeMs { get; set; }

    /// <summary>
    /// Confidence score
    /// </summary>
    [DataMember(Order = 10)]
    public double? ConfidenceScore { get; set; }

    /// <summary>
    /// Severity level (Low, Medium, High, Critical)
    /// </summary>
    [DataMember(Order = 11)]
    public string Severity { get; set; } = string.Empty;

    /// <summary>
    /// Creation timestamp
    /// </summary>
    [DataMember(Order = 12)]
    public DateTime CreatedDate { get; set; }
}
