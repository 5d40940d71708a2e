// Stand-in for the remote transcription service: ITranscriptionService on the calls of calls.json,
// whose "active" flag stands for a running processor.
using System.Diagnostics;
using System.Text.Json;
using CYVITIX.Service.Base.Models;
using CYVITIX.Transcription.Contract;
using CYVITIX.Transcription.Contract.Models;
using CYVITIX.Transcription.Contract.Services;
using Grpc.Core;
using ProtoBuf.Grpc;

namespace CYVITIX.Transcription;

public class TranscriptionService : ITranscriptionService
{
    private readonly TranscriptionContract _contract = new();
    private readonly Lock _lock = new();
    private readonly List<Call> _calls;

    public TranscriptionService(IWebHostEnvironment environment)
    {
        var json = File.ReadAllText(Path.Combine(environment.ContentRootPath, "calls.json"));
        _calls = JsonSerializer.Deserialize<List<Call>>(json, JsonSerializerOptions.Web)!;
        foreach (var call in _calls)
            call.Messages.ForEach(message => message.CallId = call.CallId);
    }

    public Task<TranscriptionHealthResponse> GetHealthStatusAsync(TranscriptionHealthRequest request, CallContext context = default)
    {
        // An empty CallId asks for the whole service; otherwise only that call is checked.
        var overall = string.IsNullOrEmpty(request.CallId);
        List<string> active;
        lock (_lock)
            active = _calls.Where(call => call.Active && (overall || call.CallId == request.CallId)).Select(call => call.CallId).ToList();

        using var process = Process.GetCurrentProcess();
        return Task.FromResult(new TranscriptionHealthResponse
        {
            Service = _contract.ServiceName,
            Status = overall || active.Count > 0 ? "healthy" : "unhealthy",
            Timestamp = DateTime.UtcNow,
            ActiveProcessors = active.Count,
            ActiveCallIds = active,
            Metrics = new HealthMetrics
            {
                TotalActiveCalls = active.Count,
                MemoryUsage = process.WorkingSet64,
                Uptime = (long)(DateTime.Now - process.StartTime).TotalMilliseconds,
            },
        });
    }

    public Task<TranscriptionCleanupResponse> CleanupCallAsync(TranscriptionCleanupRequest request, CallContext context = default)
    {
        Call? stopped;
        lock (_lock)
        {
            stopped = _calls.FirstOrDefault(call => call.Active && call.CallId == request.CallId);
            if (stopped is not null)
                stopped.Active = false;
        }

        return Task.FromResult(new TranscriptionCleanupResponse
        {
            Status = stopped is null ? "not_found" : "completed",
            Message = stopped is null ? $"No running processor for call {request.CallId}." : $"Processor of call {request.CallId} stopped.",
            CallId = request.CallId,
        });
    }

    public Task<GetCallActivityMessagesResponse> GetCallActivityMessagesAsync(GetCallActivityMessagesRequest request, CallContext context = default)
    {
        // The first identifier that is set finds the call.
        Func<Call, bool>? match =
            !string.IsNullOrEmpty(request.CallId) ? call => call.CallId == request.CallId
            : !string.IsNullOrEmpty(request.CallRemoteId) ? call => call.CallRemoteId == request.CallRemoteId
            : !string.IsNullOrEmpty(request.CallCrmObjectId) ? call => call.CallCrmObjectId == request.CallCrmObjectId
            : null;
        if (match is null)
        {
            return Task.FromResult(new GetCallActivityMessagesResponse
            {
                Error = new GrpcError
                {
                    Code = (int)StatusCode.InvalidArgument,
                    Message = "One of CallId, CallRemoteId or CallCrmObjectId is required.",
                },
            });
        }

        var messages = (_calls.FirstOrDefault(match)?.Messages ?? [])
            .Where(message => string.IsNullOrEmpty(request.EventCategory)
                || string.Equals(message.EventCategory, request.EventCategory, StringComparison.OrdinalIgnoreCase))
            .OrderBy(message => message.CreatedDate)
            .ToList();
        return Task.FromResult(new GetCallActivityMessagesResponse { Messages = messages, TotalCount = messages.Count });
    }

    private sealed class Call
    {
        public string CallId { get; set; } = string.Empty;
        public string CallRemoteId { get; set; } = string.Empty;
        public string CallCrmObjectId { get; set; } = string.Empty;
        public bool Active { get; set; }
        public List<CallActivityMessageDto> Messages { get; set; } = [];
    }
}
