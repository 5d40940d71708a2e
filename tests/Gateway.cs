using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;

namespace CYVITIX.Transcription.Tests;

/// <summary>
/// The example gateway, started through its own Program, with the transcription service's
/// address set as the test needs it.
/// </summary>
internal static class Gateway
{
    public static WebApplicationFactory<Program> Start(string serviceAddress) =>
        new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
            builder.ConfigureAppConfiguration((_, configuration) => configuration.AddInMemoryCollection(
                new Dictionary<string, string?> { ["Services:CYVITIX.Transcription"] = serviceAddress })));

    public static HttpClient SignedIn(this WebApplicationFactory<Program> gateway, string tenantId, string userId = "user-1")
    {
        var client = gateway.CreateClient();
        client.DefaultRequestHeaders.Add("X-Tenant-Id", tenantId);
        client.DefaultRequestHeaders.Add("X-User-Id", userId);
        return client;
    }
}

/// <summary>
/// The gateway's 200 body.
/// </summary>
public record Body<T>(T Data);
