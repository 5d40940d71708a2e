/*
 * Checks the gateway's failure paths with no transcription service running. A request without the
 * sign-in headers gets 401. A signed-in request to either controller gets 503 naming the missing
 * service when its address is empty.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace CYVITIX.Transcription.Tests;

public class GatewayTests
{
    [Fact]
    public async Task CallWithoutSignInHeadersIsUnauthorized()
    {
        using var gateway = Gateway.Start(string.Empty);

        var response = await gateway.CreateClient().GetAsync("/api/v1/Transcription/health/status");

        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
    }

    [Theory]
    [InlineData("/api/v1/Transcription/callactivitymessages?callId=call-1", "ITranscriptionService")]
    [InlineData("/api/v2/TranscriptionSettings/scopes/Tenant", "ITranscriptionSettingsService")]
    public async Task ServiceWithoutAddressIsNotAvailable(string route, string serviceName)
    {
        using var gateway = Gateway.Start(string.Empty);

        var response = await gateway.SignedIn("tenant-1").GetAsync(route);

        Assert.Equal(HttpStatusCode.ServiceUnavailable, response.StatusCode);
        var body = await response.Content.ReadFromJsonAsync<JsonElement>();
        // The gateway writes camel-cased JSON, so the body's ServiceName is read as serviceName.
        Assert.Equal(serviceName, body.GetProperty("serviceName").GetString());
    }
}
