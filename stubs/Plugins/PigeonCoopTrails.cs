// Stand-in for Pigeon Coop Toolkit's "Better Trails" plug-in. Nothing is drawn: a trail keeps
// whether it is emitting.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class TrailRenderer_Base : MonoBehaviour
    {
        public bool Emit;
    }
}
