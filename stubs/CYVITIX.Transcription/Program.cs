// Stand-in for the remote transcription service, which can't be had here: a code-first gRPC
// server of the contract's interfaces on http://localhost:5082 (h2c), working on its own data.
using CYVITIX.Transcription;
using ProtoBuf.Grpc.Server;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddCodeFirstGrpc();
builder.Services.AddSingleton<TranscriptionService>();
builder.Services.AddSingleton<TranscriptionSettingsService>();

var app = builder.Build();

app.MapGrpcService<TranscriptionService>();
app.MapGrpcService<TranscriptionSettingsService>();

app.Run();
