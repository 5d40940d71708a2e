/*
 * Runs the transcription calls end to end. Each test makes its own StandIn, so a cleanup in one
 * test can't change the active calls another sees. Health and activity messages go through the
 * gateway over HTTP. Cleanup goes through the gRPC client that the gateway's discovery hands out.
 */
using System.Net;
using System.Net.Http.Json;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Transcription.Contract.Models;
using CYVITIX.Transcription.Contract.Services;
using Microsoft.Extensions.DependencyInjection;

namespace CYVITIX.Transcription.Tests;

public class TranscriptionTests
{
    private const string Route = "/api/v1/Transcription";

    [Fact]
    public async Task HealthStatusListsTheActiveCalls()
    {
        using var standIn = new StandIn();

        var health = await standIn.Gateway.SignedIn("tenant-1").GetFromJsonAsync<Body<TranscriptionHealthResponse>>($"{Route}/health/status");

        Assert.Equal("CYVITIX.Transcription", health!.Data.Service);
        Assert.Equal("healthy", health.Data.Status);
        // The expected ids and counts come from the service's calls.json data.
        Assert.Equal(["call-1001", "call-1002"], health.Data.ActiveCallIds);
        Assert.Equal(2, health.Data.Metrics.TotalActiveCalls);
    }

    [Fact]
    public async Task CallActivityMessagesOfACategoryInTimeOrder()
    {
        using var standIn = new StandIn();
        var client = standIn.Gateway.SignedIn("tenant-1");

        var messages = await client.GetFromJsonAsync<Body<GetCallActivityMessagesResponse>>($"{Route}/callactivitymessages?callCrmObjectId=crm-3001");
        // With no identifier, the service returns an error reply, which the gateway answers with
        // 400.
        var missing = await client.GetAsync($"{Route}/callactivitymessages");

        Assert.Equal(["msg-1", "msg-2", "msg-3"], messages!.Data.Messages.Select(message => message.Id));
        Assert.Equal(3, messages.Data.TotalCount);
        Assert.Equal(HttpStatusCode.BadRequest, missing.StatusCode);
    }

    [Fact]
    public async Task CleanedUpCallIsNoLongerActive()
    {
        using var standIn = new StandIn();
        // Resolving the gateway's own discovery gives a client for the same address, so the
        // service is called without going through HTTP.
        var discovery = standIn.Gateway.Services.GetRequiredService<IDiscoverableService<ITranscriptionService>>();
        var service = await discovery.GetServiceAsync();

        var cleanup = await service.CleanupCallAsync(new TranscriptionCleanupRequest { CallId = "call-1002" });
        // The first cleanup marked the call inactive, so the second finds no running processor and
        // reports not_found.
        var again = await service.CleanupCallAsync(new TranscriptionCleanupRequest { CallId = "call-1002" });
        // An empty CallId asks about the whole service, so only call-1001 is still listed.
        var health = await service.GetHealthStatusAsync(new TranscriptionHealthRequest());

        Assert.Equal("completed", cleanup.Status);
        Assert.Equal("not_found", again.Status);
        Assert.Equal(["call-1001"], health.ActiveCallIds);
    }
}
