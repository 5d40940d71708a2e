// The gateway's part: loads the transcription module and serves its controllers.
using Asp.Versioning;
using CYVITIX.Service.Base.Authentication;
using CYVITIX.Service.Base.Services.Context;
using CYVITIX.Transcription.Contract;
using Microsoft.AspNetCore.Authentication;
using ServiceRegister;

// Builds the gateway host. It registers the transcription module's services and controllers,
// URL-segment API versioning, and a header sign-in scheme as the default authentication. It also
// registers a request-scoped IRequestData. The app then runs authentication and authorization
// ahead of the mapped controllers.
var builder = WebApplication.CreateBuilder(args);

builder.Services.AddModule<TranscriptionModule>();
builder.Services.AddControllers().AddApplicationPart(typeof(TranscriptionModule).Assembly);
builder.Services.AddApiVersioning(options =>
{
    options.DefaultApiVersion = new ApiVersion(1, 0);
    options.AssumeDefaultVersionWhenUnspecified = true;
    options.ApiVersionReader = new UrlSegmentApiVersionReader();
}).AddMvc();
builder.Services.AddAuthentication(HeaderSignInHandler.SchemeName)
    .AddScheme<AuthenticationSchemeOptions, HeaderSignInHandler>(HeaderSignInHandler.SchemeName, null);
builder.Services.AddAuthorization();
builder.Services.AddHttpContextAccessor();
// Scoped so that each request reads its own caller's claims, through the accessor registered just
// above.
builder.Services.AddScoped<IRequestData, RequestData>();

var app = builder.Build();

// This must come before authorization, so the claims from the headers are on the user when access
// is checked.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

app.Run();
