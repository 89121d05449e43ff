/*
 * Reparents this object under the given transform and places it at m_localOffset in the parent's
 * local space, replacing whatever local position the reparenting kept.
 */
using UnityEngine;

public class ChangeParent : MonoBehaviour 
{
	public Vector3 m_localOffset;

	public void SetParent (Transform parent)
	{
		transform.parent = parent;
		transform.localPosition = m_localOffset;
	}

}
