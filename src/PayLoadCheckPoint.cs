using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A point the payload walks to (Payload.MoveTo). PLMove invokes m_eventsOnReachCheckPoint on
/// arrival, then the payload idles there. A MoveTo made from these events is lost, because Move is
/// still the current state; a scene hands the payload on later, for example from the end of a
/// sub-wave these events start.
/// </summary>
public class PayLoadCheckPoint : MonoBehaviour
{
    public UnityEvent m_eventsOnReachCheckPoint;

    /// <summary>
    /// Hands the escorted payload (Hodor's) on to this checkpoint, for scene events: the mission's
    /// start, a sub-wave's end.
    /// </summary>
    public void MovePayLoadHere()
    {
        Hodor.Instance.GetComponent<Payload>().MoveTo(this);
    }
}
