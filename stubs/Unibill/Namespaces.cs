// Stand-in for Unibill's namespaces Unibill and Unibill.Impl, which UnibillLogger imports; nothing of them is used.
// A namespace is only seen from another assembly through a type in it, hence the empty markers.
namespace Unibill
{
	internal static class NamespaceMarker
	{
	}
}

namespace Unibill.Impl
{
	internal static class NamespaceMarker
	{
	}
}
