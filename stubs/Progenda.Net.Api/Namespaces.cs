// Stand-in for the Progenda.Net.Api and Progenda.Net.Api.Clients namespaces, which the app imports without using a type from them.
namespace Progenda.Net.Api
{
    internal static class NamespaceMarker
    {
    }
}

namespace Progenda.Net.Api.Clients
{
    internal static class NamespaceMarker
    {
    }
}
