using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// Describes a point in the scene from which a 360° performance capture is being measured.
    /// </summary>
    [ClassComment("Describes a point in the scene from which a 360° performance capture is being measured.")]
    public sealed class PerformanceTrackingLocation : MonoBehaviour
    {
    }
}
