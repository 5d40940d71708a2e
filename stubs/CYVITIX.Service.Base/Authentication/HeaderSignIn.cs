// Stand-in for the gateway's sign-in service, which is not rebuilt here: it signs a request in as
// the user of header X-User-Id in the tenant of header X-Tenant-Id, with no check of either.
using System.Security.Claims;
using System.Text.Encodings.Web;
using CYVITIX.Service.Base.Services.Context;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace CYVITIX.Service.Base.Authentication;

public class HeaderSignInHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder)
    : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    public const string SchemeName = "HeaderSignIn";

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        string? userId = Request.Headers["X-User-Id"];
        string? tenantId = Request.Headers["X-Tenant-Id"];
        if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(tenantId))
            return Task.FromResult(AuthenticateResult.NoResult());

        var identity = new ClaimsIdentity(
            [new Claim(RequestData.UserIdKey, userId), new Claim(RequestData.TenantIdKey, tenantId)],
            SchemeName);
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), SchemeName)));
    }
}
