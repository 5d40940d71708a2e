using System.Runtime.Serialization;
using CYVITIX.Service.Base.Models;
using CYVITIX.Service.Base.Models.Responses;
using System.Text.Json.Serialization;

namespace CYVITIX.Transcription.Contract.Models;

/// <summary>
/// DTO for a single transcription setting scope.
/// </summary>
[DataContract]
public class TranscriptionSettingDto
{
    /// <summary>Setting ID (empty for new records).</summary>
    [DataMember(Order = 1)] public string? Id { get; set; }

    /// <summary>Scope type: Tenant, Team, or User.</summary>
    [DataMember(Order = 2)] public string ScopeType { get; set; } = "Tenant";

    /// <summary>Scope ID (null for Tenant scope).</summary>
    [DataMember(Order = 3)] public string? ScopeId { get; set; }

    /// <summary>Realtime STT provider (null = inherit from parent scope).</summary>
    [DataMember(Order = 4)] public string? RealtimeProvider { get; set; }

    /// <summary>Realtime STT model.</summary>
    [DataMember(Order = 5)] public string? RealtimeModel { get; set; }

    /// <summary>Batch STT provider.</summary>
    [DataMember(Order = 6)] public string? BatchProvider { get; set; }

    /// <summary>Batch STT model.</summary>
    [DataMember(Order = 7)] public string? BatchModel { get; set; }

    /// <summary>Effective Punctuate value (null = inherited).</summary>
    [DataMember(Order = 8)] public bool? Punctuate { get; set; }

    /// <summary>Effective Utterances value (null = inherited).</summary>
    [DataMember(Order = 9)] public bool? Utterances { get; set; }

    /// <summary>Effective ProfanityFilter value (null = inherited).</summary>
    [DataMember(Order = 10)] public bool? ProfanityFilter { get; set; }

    /// <summary>Effective Numerals value (null = inherited).</summary>
    [DataMember(Order = 11)] public bool? Numerals { get; set; }

    /// <summary>Effective FillerWords value (null = inherited).</summary>
    [DataMember(Order = 12)] public bool? FillerWords { get; set; }

    /// <summary>Whether this setting has an explicit redact override (even if empty).</summary>
    [DataMember(Order = 13)] public bool OverrideRedact { get; set; }

    /// <summary>Effective redact types (null/empty = inherited when OverrideRedact = false).</summary>
    [DataMember(Order = 14)] public List<string> Redact { get; set; } = new();

    /// <summary>Whether this setting has an explicit keyterms override (even if empty).</summary>
    [DataMember(Order = 15)] public bool OverrideKeyterms { get; set; }

    /// <summary>Effective keyterms (null/empty = inherited when OverrideKeyterms = false).</summary>
    [DataMember(Order = 16)] public List<string> Keyterms { get; set; } = new();

    /// <summary>Last modified timestamp.</summary>
    [DataMember(Order = 17)] public DateTime? ModifiedDate { get; set; }
}

/// <summary>
/// Request to create, update, or get a transcription setting for a scope.
/// </summary>
[DataContract]
public class TranscriptionSettingScopeRequest
{
    /// <summary>Scope type: Tenant, Team, or User.</summary>
    [DataMember(Order = 1)] public string ScopeType { get; set; } = "Tenant";

    /// <summary>Scope ID (tenantId/teamId/userId depending on ScopeType). Empty for Tenant.</summary>
    [DataMember(Order = 2)] public string? ScopeId { get; set; }

    /// <summary>Team ID context for User-scope lookup/save operations.</summary>
    [DataMember(Order = 3)] public string? TeamId { get; set; }

    /// <summary>User ID context for User-scope lookup/save operations.</summary>
    [DataMember(Order = 4)] public string? UserId { get; set; }
}

/// <summary>
/// Request to save (upsert) a transcription setting for a scope.
/// </summary>
[DataContract]
public class SaveTranscriptionSettingRequest
{
    /// <summary>Setting to save.</summary>
    [DataMember(Order = 1)] public TranscriptionSettingDto Setting { get; set; } = new();
}

/// <summary>
/// Request to list transcription setting records.
/// </summary>
[DataContract]
public class TranscriptionSettingsListRequest
{
}

/// <summary>
/// Response containing a transcription setting.
/// </summary>
[DataContract]
public class TranscriptionSettingResponse : GrpcResponse
{
    /// <inheritdoc/>
    [JsonIgnore]
    [DataMember(Order = 1)]
    public override GrpcError Error { get; set; }

    /// <summary>The setting, or null if none found.</summary>
    [DataMember(Order = 2)] public TranscriptionSettingDto? Setting { get; set; }
}

/// <summary>
/// Response containing transcription settings list.
/// </summary>
[DataContract]
public class TranscriptionSettingListResponse : GrpcResponse
{
    /// <inheritdoc/>
    [JsonIgnore]
    [DataMember(Order = 1)]
    public override GrpcError Error { get; set; }

    /// <summary>Settings returned from persistence.</summary>
    [DataMember(Order = 2)] public TranscriptionSettingDto[] Items { get; set; } = Array.Empty<TranscriptionSettingDto>();
}

/// <summary>
/// Response for deleting a transcription setting.
/// </summary>
[DataContract]
public class TranscriptionSettingDeleteResponse : GrpcResponse
{
    /// <inheritdoc/>
    [JsonIgnore]
    [DataMember(Order = 1)]
    public override GrpcError Error { get; set; }

    /// <summary>True if a record was deleted.</summary>
    [DataMember(Order = 2)] public bool Success { get; set; }
}

/// <summary>
/// Provider capabilities metadata used by settings UI.
/// </summary>
[DataContract]
public class TranscriptionProviderOptionsDto
{
    /// <summary>Provider code (Deepgram, OpenAi, AzureStt).</summary>
    [DataMember(Order = 1)] public string Provider { get; set; } = string.Empty;

    /// <summary>Whether provider supports realtime STT.</summary>
    [DataMember(Order = 2)] public bool SupportsRealtime { get; set; }

    /// <summary>Whether provider supports batch STT.</summary>
    [DataMember(Order = 3)] public bool SupportsBatch { get; set; }

    /// <summary>Allowed realtime models for provider.</summary>
    [DataMember(Order = 4)] public List<string> RealtimeModels { get; set; } = new();

    /// <summary>Allowed batch models for provider.</summary>
    [DataMember(Order = 5)] public List<string> BatchModels { get; set; } = new();

    /// <summary>Token limit used for keyterms UX.</summary>
    [DataMember(Order = 6)] public int MaxKeyterms { get; set; }

    /// <summary>Provider supports punctuation option.</summary>
    [DataMember(Order = 7)] public bool SupportsPunctuate { get; set; }

    /// <summary>Provider supports utterances option.</summary>
    [DataMember(Order = 8)] public bool SupportsUtterances { get; set; }

    /// <summary>Provider supports profanity filter option.</summary>
    [DataMember(Order = 9)] public bool SupportsProfanityFilter { get; set; }

    /// <summary>Provider supports numeral normalization option.</summary>
    [DataMember(Order = 10)] public bool SupportsNumerals { get; set; }

    /// <summary>Provider supports filler-word toggle.</summary>
    [DataMember(Order = 11)] public bool SupportsFillerWords { get; set; }

    /// <summary>Provider supports configurable redaction categories.</summary>
    [DataMember(Order = 12)] public bool SupportsRedact { get; set; }

    /// <summary>Provider notes (constraints, defaults, aliases).</summary>
    [DataMember(Order = 13)] public string Notes { get; set; } = string.Empty;

    /// <summary>Realtime model options with engine provenance.</summary>
    [DataMember(Order = 14)] public List<TranscriptionModelOptionDto> RealtimeModelOptions { get; set; } = new();
}

/// <summary>
/// Model option with engine provenance.
/// </summary>
[DataContract]
public class TranscriptionModelOptionDto
{
    /// <summary>Model identifier.</summary>
    [DataMember(Order = 1)] public string Model { get; set; } = string.Empty;

    /// <summary>Engine used to serve this model (deepgram, openai, azure, unknown).</summary>
    [DataMember(Order = 2)] public string Engine { get; set; } = string.Empty;
}

/// <summary>
/// System transcription defaults from configuration.
/// </summary>
[DataContract]
public class TranscriptionSystemDefaultsDto
{
    /// <summary>Default realtime provider.</summary>
    [DataMember(Order = 1)] public string RealtimeProvider { get; set; } = string.Empty;

    /// <summary>Default realtime model.</summary>
    [DataMember(Order = 2)] public string? RealtimeModel { get; set; }

    /// <summary>Default batch provider.</summary>
    [DataMember(Order = 3)] public string BatchProvider { get; set; } = string.Empty;

    /// <summary>Default batch model.</summary>
    [DataMember(Order = 4)] public string? BatchModel { get; set; }
}

/// <summary>
/// Response containing provider options and defaults.
/// </summary>
[DataContract]
public class TranscriptionSettingsOptionsResponse : GrpcResponse
{
    /// <inheritdoc/>
    [JsonIgnore]
    [DataMember(Order = 1)]
    public override GrpcError Error { get; set; }

    /// <summary>Provider contract metadata.</summary>
    [DataMember(Order = 2)] public TranscriptionProviderOptionsDto[] Providers { get; set; } = Array.Empty<TranscriptionProviderOptionsDto>();

    /// <summary>System defaults.</summary>
    [DataMember(Order = 3)] public TranscriptionSystemDefaultsDto SystemDefaults { get; set; } = new();

    /// <summary>Available redact categories.</summary>
    [DataMember(Order = 4)] public List<string> RedactCategories { get; set; } = new();
}

/// <summary>
/// Effective merged settings resolved by cascade for a scope.
/// </summary>
[DataContract]
public class TranscriptionEffectiveSettingsDto
{
    /// <summary>Effective realtime provider.</summary>
    [DataMember(Order = 1)] public string RealtimeProvider { get; set; } = string.Empty;

    /// <summary>Effective realtime model.</summary>
    [DataMember(Order = 2)] public string? RealtimeModel { get; set; }

    /// <summary>Source scope for realtime resolution (system/tenant/team/user).</summary>
    [DataMember(Order = 3)] public string RealtimeSource { get; set; } = string.Empty;

    /// <summary>Effective batch provider.</summary>
    [DataMember(Order = 4)] public string BatchProvider { get; set; } = string.Empty;

    /// <summary>Effective batch model.</summary>
    [DataMember(Order = 5)] public string? BatchModel { get; set; }

    /// <summary>Source scope for batch resolution (system/tenant/team/user).</summary>
    [DataMember(Order = 6)] public string BatchSource { get; set; } = string.Empty;

    /// <summary>Effective Punctuate value (null = provider default).</summary>
    [DataMember(Order = 7)] public bool? Punctuate { get; set; }

    /// <summary>Effective Utterances value (null = provider default).</summary>
    [DataMember(Order = 8)] public bool? Utterances { get; set; }

    /// <summary>Effective ProfanityFilter value (null = provider default).</summary>
    [DataMember(Order = 9)] public bool? ProfanityFilter { get; set; }

    /// <summary>Effective Numerals value (null = provider default).</summary>
    [DataMember(Order = 10)] public bool? Numerals { get; set; }

    /// <summary>Effective FillerWords value (null = provider default).</summary>
    [DataMember(Order = 11)] public bool? FillerWords { get; set; }

    /// <summary>Effective redaction categories. Empty when provider default is used.</summary>
    [DataMember(Order = 12)] public List<string> Redact { get; set; } = new();

    /// <summary>Effective keyterms. Empty when inherited/default is used.</summary>
    [DataMember(Order = 13)] public List<string> Keyterms { get; set; } = new();
}

/// <summary>
/// Response containing effective merged transcription settings.
/// </summary>
[DataContract]
public class TranscriptionEffectiveSettingsResponse : GrpcResponse
{
    /// <inheritdoc/>
    [JsonIgnore]
    [DataMember(Order = 1)]
    public override GrpcError Error { get; set; }

    /// <summary>Effective merged settings.</summary>
    [DataMember(Order = 2)] public TranscriptionEffectiveSettingsDto? Effective { get; set; }
}
