// Stand-ins for plug-ins whose namespaces files import without using any type: Prime31 (and its
// StateKit) and DOTween (DG.Tweening). One internal placeholder each so the namespaces exist.
namespace Prime31 { internal static class Prime31Placeholder { } }
namespace Prime31.StateKit { internal static class StateKitPlaceholder { } }
namespace DG.Tweening { internal static class DOTweenPlaceholder { } }
