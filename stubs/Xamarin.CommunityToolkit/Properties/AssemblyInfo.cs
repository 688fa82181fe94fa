// Stand-in for the Xamarin.CommunityToolkit package, which no feed here serves: the toolkit's XAML namespace
// (xmlns:xct) and the namespaces the apps import without calling any of their members.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]

namespace Xamarin.CommunityToolkit.Behaviors
{
    internal static class XctBehaviorsNamespaceAnchor
    {
    }
}

namespace Xamarin.CommunityToolkit.Converters
{
    internal static class XctConvertersNamespaceAnchor
    {
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    internal static class XctExtensionsNamespaceAnchor
    {
    }
}

namespace Xamarin.CommunityToolkit.AttachedProperties
{
    internal static class XctAttachedPropertiesNamespaceAnchor
    {
    }
}

namespace Xamarin.CommunityToolkit.ObjectModel
{
    internal static class XctObjectModelNamespaceAnchor
    {
    }
}
