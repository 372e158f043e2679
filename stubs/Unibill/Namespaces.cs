// Stand-in for Unibill's namespaces Unibill and Unibill.Impl, which UnibillLogger imports; nothing of them is used.
namespace Unibill
{
	namespace Impl
	{
	}
}
