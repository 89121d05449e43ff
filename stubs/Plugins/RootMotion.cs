// Stand-in for the Final IK and PuppetMaster plug-ins (RootMotion.FinalIK, RootMotion.Dynamics).
// No skeleton is solved: the IK components keep their solver's weight and target.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKSolver
    {
        public float IKPositionWeight = 1f;
        public Transform target;
    }

    public class FullBodyBipedIK : Behaviour { }
    public class GrounderFBBIK : Behaviour { }
    public class GrounderIK : Behaviour { }
    public class AimIK : Behaviour { public IKSolver solver = new IKSolver(); }
    public class LookAtIK : Behaviour { public IKSolver solver = new IKSolver(); }
}

namespace RootMotion.Dynamics
{
    /// <summary>Placeholder: AsDeath imports this namespace but uses none of its types.</summary>
    internal static class PuppetMasterPlaceholder { }
}
