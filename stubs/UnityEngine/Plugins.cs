// Stand-in for the plug-ins the scripts import: NiceVibrations (a device: does nothing), UIGradient (plain colors), and placeholders for namespaces imported but unused.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) { }
        public static void Vibrate() { }
    }
}

namespace Coffee.UIExtensions
{
    public class UIGradient : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Color color1 = UnityEngine.Color.white;
        public UnityEngine.Color color2 = UnityEngine.Color.white;
    }
}

namespace DG.Tweening { internal class NamespacePlaceholder { } }
namespace MoreMountains.Feedbacks { internal class NamespacePlaceholder { } }
namespace BestHTTP.Authentication { internal class NamespacePlaceholder { } }
namespace Boomlagoon.JSON { internal class NamespacePlaceholder { } }
namespace Photon.Pun { internal class NamespacePlaceholder { } }
namespace MP { internal class NamespacePlaceholder { } }
namespace Stores { internal class NamespacePlaceholder { } }
namespace UnityEngine.Purchasing { internal class NamespacePlaceholder { } }
namespace UnityEngine.Rendering { internal class NamespacePlaceholder { } }
namespace UnityEngine.Audio { internal class NamespacePlaceholder { } }
