/*
 * Hosts the transcription service on Kestrel and starts the gateway pointed at the address it
 * actually bound. The gateway's discovery then reaches a real gRPC server. Dispose stops the
 * gateway before the service.
 */
extern alias StandIn;

using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using StandInService = StandIn::CYVITIX.Transcription.TranscriptionService;

namespace CYVITIX.Transcription.Tests;

/// <summary>
/// The stand-in transcription service on a free loopback port, and the gateway pointed at it.
/// </summary>
public sealed class StandIn : IDisposable
{
    private readonly WebApplicationFactory<StandInService> _service = new();

    public StandIn()
    {
        // Port 0 lets the operating system pick a free port. A real socket is needed so the
        // gateway's gRPC channel can connect.
        _service.UseKestrel(0);
        _service.StartServer();
        // The bound address is known only after StartServer, so it is read here rather than set up
        // front.
        var address = _service.Services.GetRequiredService<IServer>().Features.GetRequiredFeature<IServerAddressesFeature>().Addresses.First();
        Gateway = Tests.Gateway.Start(address);
    }

    public WebApplicationFactory<Program> Gateway { get; }

    public void Dispose()
    {
        Gateway.Dispose();
        _service.Dispose();
    }
}
