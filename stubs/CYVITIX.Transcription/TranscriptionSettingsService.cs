// Stand-in for the remote transcription service: ITranscriptionSettingsService, with the options
// from appsettings.json and each tenant's setting records kept in memory while the server runs.
using CYVITIX.Service.Base.Models;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Transcription.Contract.Models;
using CYVITIX.Transcription.Contract.Services;
using Grpc.Core;
using ProtoBuf.Grpc;

namespace CYVITIX.Transcription;

public class TranscriptionSettingsService(IConfiguration configuration) : ITranscriptionSettingsService
{
    private static readonly string[] ScopeTypes = ["Tenant", "Team", "User"];

    private readonly Lock _lock = new();
    private readonly Dictionary<string, List<TranscriptionSettingDto>> _tenants = [];

    public Task<TranscriptionSettingsOptionsResponse> GetOptionsAsync(TranscriptionSettingsListRequest request, CallContext context = default)
    {
        return Task.FromResult(Options());
    }

    public Task<TranscriptionSettingListResponse> ListAsync(TranscriptionSettingsListRequest request, CallContext context = default)
    {
        lock (_lock)
            return Task.FromResult(new TranscriptionSettingListResponse { Items = Records(context).ToArray() });
    }

    public Task<TranscriptionSettingResponse> GetAsync(TranscriptionSettingScopeRequest request, CallContext context = default)
    {
        lock (_lock)
            return Task.FromResult(new TranscriptionSettingResponse { Setting = Find(Records(context), request.ScopeType, request.ScopeId) });
    }

    public Task<TranscriptionSettingResponse> SaveAsync(SaveTranscriptionSettingRequest request, CallContext context = default)
    {
        var setting = request.Setting;
        var error = Validate(setting);
        if (error is not null)
        {
            return Task.FromResult(new TranscriptionSettingResponse
            {
                Error = new GrpcError { Code = (int)StatusCode.InvalidArgument, Message = error },
            });
        }

        lock (_lock)
        {
            var records = Records(context);
            var existing = Find(records, setting.ScopeType, setting.ScopeId);
            if (existing is not null)
                records.Remove(existing);
            setting.Id = existing?.Id ?? Guid.NewGuid().ToString();
            setting.ModifiedDate = DateTime.UtcNow;
            records.Add(setting);
        }
        return Task.FromResult(new TranscriptionSettingResponse { Setting = setting });
    }

    public Task<TranscriptionSettingDeleteResponse> DeleteAsync(TranscriptionSettingScopeRequest request, CallContext context = default)
    {
        lock (_lock)
        {
            var records = Records(context);
            var existing = Find(records, request.ScopeType, request.ScopeId);
            return Task.FromResult(new TranscriptionSettingDeleteResponse { Success = existing is not null && records.Remove(existing) });
        }
    }

    /// <summary>
    /// The system defaults, overridden in turn by the tenant's record, team TeamId's and user UserId's.
    /// </summary>
    public Task<TranscriptionEffectiveSettingsResponse> GetEffectiveAsync(TranscriptionSettingScopeRequest request, CallContext context = default)
    {
        var defaults = Options().SystemDefaults;
        var effective = new TranscriptionEffectiveSettingsDto
        {
            RealtimeProvider = defaults.RealtimeProvider,
            RealtimeModel = defaults.RealtimeModel,
            RealtimeSource = "system",
            BatchProvider = defaults.BatchProvider,
            BatchModel = defaults.BatchModel,
            BatchSource = "system",
        };

        lock (_lock)
        {
            var records = Records(context);
            foreach (var (scopeType, scopeId) in new[] { ("Tenant", null), ("Team", request.TeamId), ("User", request.UserId) })
            {
                var record = Find(records, scopeType, scopeId);
                if (record is null)
                    continue;

                var source = scopeType.ToLowerInvariant();
                if (!string.IsNullOrEmpty(record.RealtimeProvider))
                    (effective.RealtimeProvider, effective.RealtimeSource) = (record.RealtimeProvider, source);
                if (!string.IsNullOrEmpty(record.BatchProvider))
                    (effective.BatchProvider, effective.BatchSource) = (record.BatchProvider, source);
                if (!string.IsNullOrEmpty(record.RealtimeModel))
                    effective.RealtimeModel = record.RealtimeModel;
                if (!string.IsNullOrEmpty(record.BatchModel))
                    effective.BatchModel = record.BatchModel;
                effective.Punctuate = record.Punctuate ?? effective.Punctuate;
                effective.Utterances = record.Utterances ?? effective.Utterances;
                effective.ProfanityFilter = record.ProfanityFilter ?? effective.ProfanityFilter;
                effective.Numerals = record.Numerals ?? effective.Numerals;
                effective.FillerWords = record.FillerWords ?? effective.FillerWords;
                if (record.OverrideRedact)
                    effective.Redact = record.Redact;
                if (record.OverrideKeyterms)
                    effective.Keyterms = record.Keyterms;
            }
        }
        return Task.FromResult(new TranscriptionEffectiveSettingsResponse { Effective = effective });
    }

    private TranscriptionSettingsOptionsResponse Options() =>
        configuration.GetSection("TranscriptionOptions").Get<TranscriptionSettingsOptionsResponse>()!;

    /// <summary>
    /// The records of the caller's tenant, named in the call's metadata; call under the lock.
    /// </summary>
    private List<TranscriptionSettingDto> Records(CallContext context)
    {
        var tenantId = context.RequestHeaders?.GetValue(RequestData.TenantIdKey) ?? string.Empty;
        if (!_tenants.TryGetValue(tenantId, out var records))
            _tenants[tenantId] = records = [];
        return records;
    }

    private static TranscriptionSettingDto? Find(List<TranscriptionSettingDto> records, string scopeType, string? scopeId) =>
        records.FirstOrDefault(record => string.Equals(record.ScopeType, scopeType, StringComparison.OrdinalIgnoreCase)
            && (record.ScopeId ?? string.Empty) == (scopeId ?? string.Empty));

    /// <summary>
    /// Names what is wrong with the setting, or null; the scope type takes its canonical spelling.
    /// </summary>
    private string? Validate(TranscriptionSettingDto setting)
    {
        var scopeType = ScopeTypes.FirstOrDefault(type => string.Equals(type, setting.ScopeType, StringComparison.OrdinalIgnoreCase));
        if (scopeType is null)
            return $"ScopeType must be one of {string.Join(", ", ScopeTypes)}.";
        setting.ScopeType = scopeType;

        if (scopeType == "Tenant" && !string.IsNullOrEmpty(setting.ScopeId))
            return "Tenant scope takes no ScopeId.";
        if (scopeType != "Tenant" && string.IsNullOrEmpty(setting.ScopeId))
            return $"{scopeType} scope needs a ScopeId.";

        var providers = Options().Providers.Select(option => option.Provider).ToList();
        foreach (var provider in new[] { setting.RealtimeProvider, setting.BatchProvider })
        {
            if (!string.IsNullOrEmpty(provider) && !providers.Contains(provider))
                return $"Unknown provider {provider}; expected one of {string.Join(", ", providers)}.";
        }
        return null;
    }
}
