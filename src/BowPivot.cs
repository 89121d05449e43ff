using UnityEngine;

/// <summary>
/// The bow string's pivot. While m_attackTo is set (the arrow pivot, while the bow is drawn) it
/// follows it; once cleared (the arrow is shot) it snaps back to where it started.
/// </summary>
public class BowPivot : MonoBehaviour
{
    public Transform m_attackTo;

    private Transform m_transform;
    private Vector3 m_restPosition;

    void Awake()
    {
        m_transform = transform;
        m_restPosition = m_transform.localPosition;
    }

    void LateUpdate()
    {
        if(m_attackTo != null)
            m_transform.position = m_attackTo.position;
        else
            m_transform.localPosition = m_restPosition;
    }
}
