using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Transcription.Contract.Models;

using Microsoft.Extensions.Logging;

using CYVITIX.Transcription.Contract.Services;

namespace CYVITIX.Transcription.Contract.Controllers;

/// <summary>
/// API controller for CYVITIX.Transcription service
/// </summary>
[Authorize]
public class TranscriptionController : ApiController
{
    /// <summary>
    /// The client is resolved per request, not held, so each call picks up whatever instance
    /// discovery currently returns.
    /// </summary>
    private readonly IDiscoverableService<ITranscriptionService> _transcriptionServiceDiscovery;
    /// <summary>
    /// Carries the caller's request data into the gRPC call context for each forwarded request.
    /// </summary>
    private readonly IRequestData _requestData;

    /// <summary>
    /// Initialize a new instance with specified transcription service client
    /// </summary>
    /// <param name="transcriptionServiceDiscovery">The transcription service discovery client</param>
    /// <param name="logger">The logger instance</param>
    /// <param name="requestData">The request data context</param>
    public TranscriptionController(IDiscoverableService<ITranscriptionService> transcriptionServiceDiscovery, ILogger<TranscriptionController> logger, IRequestData requestData) : base(logger)
    {
        _transcriptionServiceDiscovery = transcriptionServiceDiscovery;
        _requestData = requestData;
    }

    /// <summary>
    /// Endpoint to check the status of the transcription service.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>Service health status with processor information</returns>
    [HttpGet("health/status")]
    [ProducesResponseType(typeof(ObjectResponse<TranscriptionHealthResponse>), 200)]
    [ProducesResponseType(typeof(ServiceNotAvaliableResponse), 503)]
    public async Task<IActionResult> GetHealthStatusAsync(CancellationToken cancellationToken = default)
    {
        // Discovery may yield no client; that case is reported as 503 instead of throwing.
        var client = await _transcriptionServiceDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
        if (client is null)
            return FormatResponse(new ServiceNotAvaliableResponse(nameof(ITranscriptionService)), nameof(GetHealthStatusAsync));

        // The call context is built only after a client exists, from the caller's request data and
        // cancellation token.
        var context = ConfigureCallContext(_requestData, cancellationToken);
        var request = new TranscriptionHealthRequest { CallId = string.Empty };

        // The result is passed through as returned; any error it carries is left to FormatResponse
        // to render.
        var result = await client.GetHealthStatusAsync(request, context).ConfigureAwait(false);
        return FormatResponse(result, nameof(GetHealthStatusAsync));
    }

    /// <summary>
    /// Get call activity messages from the transcription service.
    /// </summary>
    /// <param name="callId">Internal call ID to filter by (optional)</param>
    /// <param name="callRemoteId">Alternative call identifier - remote call ID (optional)</param>
    /// <param name="callCrmObjectId">Alternative call identifier - CRM object ID (optional)</param>
    /// <param name="eventCategory">Event category to filter by (default: "Transcript")</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>List of call activity messages</returns>
    [HttpGet("callactivitymessages")]
    [ProducesResponseType(typeof(ObjectResponse<GetCallActivityMessagesResponse>), 200)]
    [ProducesResponseType(typeof(ErrorResponse), 400)]
    [ProducesResponseType(typeof(ServiceNotAvaliableResponse), 503)]
    public async Task<IActionResult> GetCallActivityMessagesAsync(
        [FromQuery] string? callId = null,
        [FromQuery] string? callRemoteId = null,
        [FromQuery] string? callCrmObjectId = null,
        [FromQuery] string eventCategory = "Transcript",
        CancellationToken cancellationToken = default)
    {
        // Same discovery check as the health endpoint: a missing client becomes a 503 response.
        var client = await _transcriptionServiceDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
        if (client is null)
            return FormatResponse(new ServiceNotAvaliableResponse(nameof(ITranscriptionService)), nameof(GetCallActivityMessagesAsync));

        var context = ConfigureCallContext(_requestData, cancellationToken);
        // Null query values become empty strings because the request fields are non-nullable
        // strings; all three identifiers may be empty, and no check here requires one of them.
        var request = new GetCallActivityMessagesRequest
        {
            CallId = callId ?? string.Empty,
            CallRemoteId = callRemoteId ?? string.Empty,
            CallCrmObjectId = callCrmObjectId ?? string.Empty,
            EventCategory = eventCategory
        };

        // Filtering by whichever identifiers are set is left to the service; this endpoint only
        // forwards them.
        var result = await client.GetCallActivityMessagesAsync(request, context).ConfigureAwait(false);
        return FormatResponse(result, nameof(GetCallActivityMessagesAsync));
    }
}
