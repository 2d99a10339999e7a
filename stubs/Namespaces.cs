// Stands in for the outside libraries' and SDK plug-ins' namespaces that the scripts import but take
// nothing from (or whose types are declared elsewhere): each only needs to exist. A namespace without
// a type is not seen from another assembly, so each holds an internal marker class.
// Zenject stays empty on purpose: the scripts' [Inject] is the injection attribute of the strange stand-in.
namespace Att
{
    internal static class NamespaceMarker
    {
    }
}

namespace BridgeLitJson
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroNo.ExtentionMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace Cameraman
{
    internal static class NamespaceMarker
    {
    }
}

namespace Coffee.UIEffects
{
    internal static class NamespaceMarker
    {
    }
}

namespace CustomAnalytics
{
    internal static class NamespaceMarker
    {
    }
}

namespace DG.Tweening
{
    internal static class NamespaceMarker
    {
    }
}

namespace DanceMission
{
    internal static class NamespaceMarker
    {
    }
}

namespace DeltaDNA
{
    internal static class NamespaceMarker
    {
    }
}

namespace GameWeb
{
    internal static class NamespaceMarker
    {
    }
}

namespace Holoville.HOTween
{
    internal static class NamespaceMarker
    {
    }
}

namespace Horizon.XMLRPC.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace P31RestKit
{
    internal static class NamespaceMarker
    {
    }
}

namespace ResolutionScript
{
    internal static class NamespaceMarker
    {
    }
}

namespace RestKit
{
    internal static class NamespaceMarker
    {
    }
}

namespace Role
{
    internal static class NamespaceMarker
    {
    }
}

namespace Shaping
{
    internal static class NamespaceMarker
    {
    }
}

namespace SimpleFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace Spine
{
    internal static class NamespaceMarker
    {
    }
}

namespace Spine.Unity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Stores
{
    internal static class NamespaceMarker
    {
    }
}

namespace Stratus
{
    internal static class NamespaceMarker
    {
    }
}

namespace TabTale.Plugins.Ga
{
    internal static class NamespaceMarker
    {
    }
}

namespace TabTale.Plugins.Ssp
{
    internal static class NamespaceMarker
    {
    }
}

namespace TabTale.Plugins.Ttpm
{
    internal static class NamespaceMarker
    {
    }
}

namespace UI.Dress
{
    internal static class NamespaceMarker
    {
    }
}

namespace ValdeTix
{
    internal static class NamespaceMarker
    {
    }
}

namespace Zenject
{
    internal static class NamespaceMarker
    {
    }
}

namespace com.tabtale.plugins.publishing.advertizing
{
    internal static class NamespaceMarker
    {
    }
}

namespace m21.touchmanga.moonclient
{
    internal static class NamespaceMarker
    {
    }
}
