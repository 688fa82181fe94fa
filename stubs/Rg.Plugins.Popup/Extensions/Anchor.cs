// Stand-in for the Rg.Plugins.Popup package: the apps import Rg.Plugins.Popup.Extensions but call none of its members.
namespace Rg.Plugins.Popup.Extensions
{
    internal static class RgExtensionsNamespaceAnchor
    {
    }
}
