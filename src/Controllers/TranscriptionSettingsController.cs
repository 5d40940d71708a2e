/*
 * Exposes version 2.0 REST endpoints, which require an authorized caller, for reading, saving and
 * deleting transcription settings, and forwards each one to an ITranscriptionSettingsService found
 * through service discovery. Each action builds a request object from route, query or body values
 * and hands a lambda to ForwardAsync. ForwardAsync resolves the service, builds a call context
 * from the per-request data and the cancellation token, awaits the call and formats whatever
 * response comes back.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Asp.Versioning;
using CYVITIX.Service.Base.Controllers;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Transcription.Contract.Models;
using CYVITIX.Transcription.Contract.Services;

namespace CYVITIX.Transcription.Contract.Controllers;

[ApiVersion("2.0")]
[Authorize]
public class TranscriptionSettingsController : ApiController
{
    /// <summary>
    /// Resolved again on every request inside ForwardAsync rather than once in the constructor.
    /// </summary>
    private readonly IDiscoverableService<ITranscriptionSettingsService> _serviceDiscovery;
    /// <summary>
    /// Passed to ConfigureCallContext on each forwarded call.
    /// </summary>
    private readonly IRequestData _requestData;

    public TranscriptionSettingsController(
        IDiscoverableService<ITranscriptionSettingsService> serviceDiscovery,
        ILogger<TranscriptionSettingsController> logger,
        IRequestData requestData)
        : base(logger)
    {
        _serviceDiscovery = serviceDiscovery;
        _requestData = requestData;
    }

    [HttpGet("options")]
    [ProducesResponseType(typeof(ObjectResponse<TranscriptionSettingsOptionsResponse>), 200)]
    public Task<IActionResult> GetOptions(CancellationToken cancellationToken = default)
    {
        // No query or route values are read, so the service always receives an empty list request.
        return ForwardAsync(
            (service, context) => service.GetOptionsAsync(
                new TranscriptionSettingsListRequest(),
                context),
            cancellationToken);
    }

    [HttpGet]
    [ProducesResponseType(typeof(ObjectResponse<TranscriptionSettingListResponse>), 200)]
    public Task<IActionResult> List(CancellationToken cancellationToken = default)
    {
        return ForwardAsync(
            (service, context) => service.ListAsync(
                new TranscriptionSettingsListRequest(),
                context),
            cancellationToken);
    }

    [HttpGet("effective")]
    [ProducesResponseType(typeof(ObjectResponse<TranscriptionEffectiveSettingsResponse>), 200)]
    public Task<IActionResult> GetEffective(
        [FromQuery] string teamId,
        [FromQuery] string userId,
        CancellationToken cancellationToken = default)
    {
        // Only TeamId and UserId are set here; ScopeType and ScopeId stay unset, unlike the
        // scope-based actions below.
        return ForwardAsync(
            (service, context) => service.GetEffectiveAsync(
                new TranscriptionSettingScopeRequest
                {
                    TeamId = teamId,
                    UserId = userId,
                },
                context),
            cancellationToken);
    }

    /// <summary>
    /// The scopeId segment is optional, so a URL ending at scopes/{scopeType} binds scopeId to null
    /// and forwards that null unchanged.
    /// </summary>
    [HttpGet("scopes/{scopeType}/{scopeId?}")]
    [ProducesResponseType(typeof(ObjectResponse<TranscriptionSettingResponse>), 200)]
    public Task<IActionResult> Get(
        string scopeType,
        string? scopeId,
        CancellationToken cancellationToken = default)
    {
        return ForwardAsync(
            (service, context) => service.GetAsync(
                new TranscriptionSettingScopeRequest
                {
                    ScopeType = scopeType,
                    ScopeId = scopeId,
                },
                context),
            cancellationToken);
    }

    [HttpPut("scopes/{scopeType}/{scopeId?}")]
    [ProducesResponseType(typeof(ObjectResponse<TranscriptionSettingResponse>), 200)]
    [ProducesResponseType(typeof(ErrorResponse), 400)]
    public Task<IActionResult> Save(
        string scopeType,
        string? scopeId,
        [FromBody] TranscriptionSettingDto setting,
        CancellationToken cancellationToken = default)
    {
        // Route values overwrite any scope carried in the body, so the URL alone decides the
        // target. For example, a PUT to scopes/team/42 whose body says ScopeType "user" is saved
        // with ScopeType "team" and ScopeId "42".
        setting.ScopeType = scopeType;
        setting.ScopeId = scopeId;

        return ForwardAsync(
            (service, context) => service.SaveAsync(
                new SaveTranscriptionSettingRequest
                {
                    Setting = setting,
                }, 
                context),
            cancellationToken);
    }

    [HttpDelete("scopes/{scopeType}/{scopeId?}")]
    [ProducesResponseType(typeof(ObjectResponse<TranscriptionSettingDeleteResponse>), 200)]
    public Task<IActionResult> Delete(
        string scopeType,
        string? scopeId,
        CancellationToken cancellationToken = default)
    {
        // Uses the same scope request shape as Get, so both endpoints address a setting
        // identically.
        return ForwardAsync(
            (service, context) => service.DeleteAsync(
                new TranscriptionSettingScopeRequest 
                { 
                    ScopeType = scopeType,
                    ScopeId = scopeId,
                },
                context),
            cancellationToken);
    }

    /// <summary>
    /// TResponse is constrained to GrpcResponse so that FormatResponse can handle every service
    /// result the same way.
    /// </summary>
    private async Task<IActionResult> ForwardAsync<TResponse>(
        Func<ITranscriptionSettingsService, ProtoBuf.Grpc.CallContext, Task<TResponse>> action,
        CancellationToken cancellationToken)
        where TResponse : GrpcResponse
    {
        var service = await _serviceDiscovery.GetServiceAsync(cancellationToken).ConfigureAwait(false);
        // When discovery finds no service, the action lambda never runs and the caller gets a
        // ServiceNotAvaliableResponse naming the interface.
        if (service == null)
        {
            return FormatResponse(
                new ServiceNotAvaliableResponse(nameof(ITranscriptionSettingsService)),
                nameof(ForwardAsync));
        }

        // The context is built only after a service is found, and it receives the request's
        // cancellation token.
        var context = ConfigureCallContext(_requestData, cancellationToken);

        // Exceptions thrown by the call are not caught here and propagate out of the action.
        var response = await action(service, context).ConfigureAwait(false);

        // Both this path and the not-available path pass the same operation label to
        // FormatResponse.
        return FormatResponse(response, nameof(ForwardAsync));
    }
}
