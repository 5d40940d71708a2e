// Stand-in for the maker's base library: the base of the module's API controllers.
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Context;
using Grpc.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using ProtoBuf.Grpc;

namespace CYVITIX.Service.Base.Controllers;

[ApiController]
[Route("api/v{version:apiVersion}/[controller]")]
public abstract class ApiController(ILogger logger) : ControllerBase
{
    /// <summary>
    /// 200 with the reply when it carries no error, else 400 with the error's message.
    /// </summary>
    protected IActionResult FormatResponse<TResponse>(TResponse response, string actionName)
        where TResponse : GrpcResponse
    {
        if (response.Error is null)
            return Ok(new ObjectResponse<TResponse>(response));

        logger.LogWarning("{Action} failed: {Code} {Message}", actionName, response.Error.Code, response.Error.Message);
        return BadRequest(new ErrorResponse(response.Error.Message));
    }

    /// <summary>
    /// 503 naming the service that discovery did not find.
    /// </summary>
    protected IActionResult FormatResponse(ServiceNotAvaliableResponse response, string actionName)
    {
        logger.LogWarning("{Action}: {Message}", actionName, response.Message);
        return StatusCode(StatusCodes.Status503ServiceUnavailable, response);
    }

    /// <summary>
    /// A call context whose metadata carries the caller's tenant and user, cancelled with the request.
    /// </summary>
    protected CallContext ConfigureCallContext(IRequestData requestData, CancellationToken cancellationToken)
    {
        var headers = new Metadata
        {
            { RequestData.TenantIdKey, requestData.TenantId },
            { RequestData.UserIdKey, requestData.UserId },
        };
        return new CallContext(new CallOptions(headers, cancellationToken: cancellationToken));
    }
}
