// Stand-in for the maker's base library: the error that a gRPC response carries.
using System.Runtime.Serialization;

namespace CYVITIX.Service.Base.Models;

[DataContract]
public class GrpcError
{
    [DataMember(Order = 1)]
    public int Code { get; set; }

    [DataMember(Order = 2)]
    public string Message { get; set; } = string.Empty;
}
