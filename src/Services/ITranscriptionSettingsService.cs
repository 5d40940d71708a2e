/*
 * Declares the code-first gRPC contract that TranscriptionSettingsController forwards to, with one
 * operation per HTTP action. Each operation takes a request message and an optional call context,
 * which the controller builds with ConfigureCallContext.
 */
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Transcription.Contract.Models;
using ProtoBuf.Grpc;
using System.ServiceModel;

namespace CYVITIX.Transcription.Contract.Services;

[ServiceContract]
public interface ITranscriptionSettingsService
{
    [OperationContract]
    Task<TranscriptionSettingsOptionsResponse> GetOptionsAsync(TranscriptionSettingsListRequest request, CallContext context = default);

    [OperationContract]
    Task<TranscriptionSettingListResponse> ListAsync(TranscriptionSettingsListRequest request, CallContext context = default);

    /// <summary>
    /// GetAsync, DeleteAsync and GetEffectiveAsync share TranscriptionSettingScopeRequest. The
    /// controller fills ScopeType and ScopeId for the first two, and TeamId and UserId for
    /// GetEffectiveAsync.
    /// </summary>
    [OperationContract]
    Task<TranscriptionSettingResponse> GetAsync(TranscriptionSettingScopeRequest request, CallContext context = default);

    /// <summary>
    /// The setting passed in already has its scope overwritten by the controller's route values.
    /// </summary>
    [OperationContract]
    Task<TranscriptionSettingResponse> SaveAsync(SaveTranscriptionSettingRequest request, CallContext context = default);

    [OperationContract]
    Task<TranscriptionSettingDeleteResponse> DeleteAsync(TranscriptionSettingScopeRequest request, CallContext context = default);

    [OperationContract]
    Task<TranscriptionEffectiveSettingsResponse> GetEffectiveAsync(TranscriptionSettingScopeRequest request, CallContext context = default);
}
