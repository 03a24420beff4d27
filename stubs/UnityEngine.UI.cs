// Stand-in for UnityEngine.UI: PanelUp names the namespace and uses nothing in it, so it holds only
// this marker.
namespace UnityEngine.UI
{
    static class Namespace
    {
    }
}
