// Stands in for Prism: namespaces the app only imports (and DryIoc's), each made to exist by one empty internal marker.
namespace Prism.Commands { internal static class NamespaceMarker { } }
namespace Prism.Events { internal static class NamespaceMarker { } }
namespace Prism.Common { internal static class NamespaceMarker { } }
namespace Prism.Services { internal static class NamespaceMarker { } }
namespace Prism.Modularity { internal static class NamespaceMarker { } }
namespace Prism.AppModel { internal static class NamespaceMarker { } }
namespace Prism.Navigation.Xaml { internal static class NamespaceMarker { } }
namespace DryIoc { internal static class NamespaceMarker { } }
