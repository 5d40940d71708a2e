// Stand-in for the maker's base library: the gRPC response base and the gateway's HTTP bodies.
namespace CYVITIX.Service.Base.Models.Responses;

/// <summary>
/// Base of every gRPC response; a null <see cref="Error"/> means success.
/// </summary>
public abstract class GrpcResponse
{
    public abstract GrpcError Error { get; set; }
}

/// <summary>
/// The 200 body: the service's reply as its data.
/// </summary>
public class ObjectResponse<T>(T data)
{
    public T Data { get; } = data;
}

/// <summary>
/// The 400 body: the message of the error that the service returned.
/// </summary>
public class ErrorResponse(string message)
{
    public string Message { get; } = message;
}

/// <summary>
/// The 503 body: discovery found no instance of the named service.
/// </summary>
public class ServiceNotAvaliableResponse(string serviceName)
{
    public string ServiceName { get; } = serviceName;

    public string Message => $"Service {ServiceName} is not available.";
}
