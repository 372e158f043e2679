// Stand-in for Unibill's namespaces Unibill and Unibill.Impl, which UnibillLogger imports; nothing of them is used.
namespace Unibill
{
	// A namespace exists in a compiled library only through a type in it.
	internal class UnibillNamespace { }

	namespace Impl
	{
		internal class UnibillImplNamespace { }
	}
}
