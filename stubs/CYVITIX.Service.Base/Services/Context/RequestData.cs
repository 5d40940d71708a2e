// Stand-in for the maker's base library: the signed-in caller of the current request.
using Microsoft.AspNetCore.Http;

namespace CYVITIX.Service.Base.Services.Context;

public interface IRequestData
{
    string TenantId { get; }

    string UserId { get; }
}

/// <summary>
/// Request-scoped: reads the tenant id and user id from the signed-in user's claims.
/// The same names key the claims and the gRPC call metadata.
/// </summary>
public class RequestData(IHttpContextAccessor httpContextAccessor) : IRequestData
{
    public const string TenantIdKey = "tenant-id";
    public const string UserIdKey = "user-id";

    public string TenantId => httpContextAccessor.HttpContext?.User.FindFirst(TenantIdKey)?.Value ?? string.Empty;

    public string UserId => httpContextAccessor.HttpContext?.User.FindFirst(UserIdKey)?.Value ?? string.Empty;
}
