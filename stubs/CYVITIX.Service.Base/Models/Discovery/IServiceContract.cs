// Stand-in for the maker's base library: what a service advertises to discovery.
namespace CYVITIX.Service.Base.Models.Discovery;

public interface IServiceContract
{
    string ServiceName { get; }

    string ServiceVersion { get; }

    string SecurityKey { get; set; }

    string ServiceUrl { get; set; }

    string GatewayUrl { get; set; }
}
