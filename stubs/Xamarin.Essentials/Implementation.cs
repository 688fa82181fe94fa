// Stand-in for the Xamarin.Essentials.Interfaces package: the code only imports this namespace.
namespace Xamarin.Essentials.Implementation
{
    internal static class ImplementationNamespaceAnchor
    {
    }
}
