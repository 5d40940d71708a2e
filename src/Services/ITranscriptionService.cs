/*
 * Declares a code-first gRPC contract for protobuf-net.Grpc, with three operations that each take
 * a request message and an optional call context.
 */
using CYVITIX.Transcription.Contract.Models;
using ProtoBuf.Grpc;
using System.ServiceModel;

namespace CYVITIX.Transcription.Contract.Services;

[ServiceContract]
public interface ITranscriptionService
{
    [OperationContract]
    Task<TranscriptionHealthResponse> GetHealthStatusAsync(TranscriptionHealthRequest request, CallContext context = default);

    [OperationContract]
    Task<TranscriptionCleanupResponse> CleanupCallAsync(TranscriptionCleanupRequest request, CallContext context = default);

    [OperationContract]
    Task<GetCallActivityMessagesResponse> GetCallActivityMessagesAsync(GetCallActivityMessagesRequest request, CallContext context = default);
}
