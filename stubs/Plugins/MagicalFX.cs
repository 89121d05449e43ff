// Stand-in for the Magical FX effects pack's rotation script: turns its transform by Speed degrees
// (per axis) each physics step.
using UnityEngine;

namespace MagicalFX
{
    public class FX_Rotation : MonoBehaviour
    {
        public Vector3 Speed;

        public void SetSpeed(Vector3 speed) { Speed = speed; }

        void FixedUpdate() { transform.Rotate(Speed); }
    }
}
